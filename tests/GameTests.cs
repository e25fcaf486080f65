// One short test for each thing the game does, driven through the player's scenes and the entry
// points its commands use, then the rules those rest on. The engine's state is static: the tests
// run one at a time, each from a fresh start with its own PlayerPrefs file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through text commands and checks the outcome. The constructor gives each test its
/// own prefs file, catches standard error in a writer and boots the game through Restart. Run sends
/// each command to Player.Run and requires an empty answer. Look returns the text dump of the
/// scene. The small getters read the active scene, the objects shown, the recorded Android calls
/// and the plane and round states. Play unlocks a level and clicks through the menus into it, so
/// most in-game tests start with one call.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file and returns its path. The constructor passes that path
    /// to the game and Dispose deletes the file.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    /// <summary>
    /// Once the constructor redirects standard error here, tests search this text for logged lines,
    /// such as sounds played and missing callbacks.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Set before Restart, so the game booted for this test saves locks and the chosen plane to
        // this test's file and to no other.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        // Console.SetError affects the whole process, so the next test's constructor replaces this
        // writer with its own.
        Console.SetError(log);
        Restart();
    }

    /// <summary>
    /// Only the prefs file is removed. The redirected error stream stays in place until the next
    /// constructor replaces it.
    /// </summary>
    public void Dispose() => File.Delete(prefs);

    /// <summary>A restart of the game: its statics as at launch, scene 0, the same PlayerPrefs file.</summary>
    static void Restart()
    {
        (Common.cur_lv, Common.is_play_sound, Common.cur_AirPlane) = (10, true, 0);
        // Boot comes after the statics are reset, so both a first start and the second start in
        // ProgressSurvivesARestart see the same launch values.
        Player.Boot();
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Every command must answer with an empty string. Any text it returns fails the test
            // and appears in the assertion message. Commands that answer with text, like look, go
            // through Player.Run directly.
            Assert.Equal("", Player.Run(command));
        }
    }

    /// <summary>
    /// Tests match fragments of this dump, such as an object name followed by its state in
    /// brackets, or a quoted label text.
    /// </summary>
    static string Look() => Player.Run("look");
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// GameObject.Find skips objects that are inactive in their hierarchy, so a hidden object and a
    /// missing one both give false.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// The newest entry in the list of Android calls. Enumerable.Last throws if the list is empty.
    /// </summary>
    static string LastCall => AndroidJavaObject.calls.Last();
    static PLANE_STATE PlaneState => Plane.Instance.plane_state;
    static GAME_STATE Round => GameController.Instance.game_state;

    /// <summary>
    /// Marks index level - 1, which is that level's own entry, as unlocked before clicking, so the
    /// level opens without a video. For example, Play(5) sets entry 4 and then taps SelectLevel 5.
    /// </summary>
    static void Play(int level)
    {
        Save.Set_level_lock_data(level - 1, "true");
        Run("click Main.btn_start", "click SelectAirPlane.Btn_SeletLv", "click SelectLv.SelectLevel " + level);
    }

    [Fact]
    public void SplashOpensMain()
    {
        // No command runs before this check, so the boot alone has to leave the game on Main.
        Assert.Equal("Main", Scene);
    }

    [Fact]
    public void MainMenuPreloadsPlaneChoiceSwitchesSoundAndStarts()
    {
        Run("wait 1");
        Assert.Equal("Main", Scene);
        Assert.True(Shown("MusicPlayer") && Shown("on") && !Shown("off"));
        Run("click Main.Btn_Sound");
        Assert.True(!Shown("MusicPlayer") && !Shown("on") && Shown("off"));
        Run("click Main.btn_start");
        Assert.Equal("SelectAirPlane", Scene);
        // Leaving Main for plane selection shows an interstitial, recorded as ChaPing.
        Assert.Equal("ChaPing", LastCall);
    }

    [Fact]
    public void MainMenuButtonsCallAndroid()
    {
        Run("click Main.Btn_MoreGame", "click Main.Btn_KeFu", "click Main.Btn_YinSi", "click Main.btn_exit", "send Main Qudao_Call");
        // The whole list must match. Version comes first and nothing comes after the exit call, so
        // the version request is made before the clicks, and Qudao_Call adds no bridge call.
        Assert.Equal(new[] { "Version", "MoreGame", "KeFu", "YinSi", "U3DToAndroidExit" }, AndroidJavaObject.calls);
        Assert.True(Shown("Btn_MoreGame"));
    }

    [Fact]
    public void LockedPlaneIsUnlockedByItsVideoAndChosen()
    {
        Run("click Main.btn_start");
        // Plane 0 is in use at launch, so its button reads choosing, and the first plane shows no
        // left arrow.
        Assert.Contains("Img_Choose [choosing]", Look());
        Assert.False(Shown("Btn_Left"));
        Run("click SelectAirPlane.Btn_Right");
        Assert.True(Shown("model_1") && !Shown("model_0") && Shown("Btn_Left"));
        Assert.Contains("Img_Choose [lock]", Look());
        Run("click SelectAirPlane.Btn_Choose");
        // A locked plane is not switched to. Instead the game asks for reward video 3, and the
        // saved plane stays 0.
        Assert.Equal("GameVideo1 3", LastCall);
        Assert.Equal(0, Save.GetCur_Plane());
        // The reward arrives as a message to AndroidObj. Only then is plane 1 unlocked, saved and
        // chosen.
        Run("send AndroidObj AdSuccessCallBack 3");
        Assert.Contains("Img_Choose [choosing]", Look());
        Assert.True(Save.Get_plane_lock_data(1));
        Assert.Equal(1, Save.GetCur_Plane());
    }

    [Fact]
    public void UnlockedPlaneIsChosenWithoutAVideoAndTheLastHidesTheRightArrow()
    {
        // Only plane 2 is unlocked. The arrows still pass over the locked plane 1.
        Save.Set_plane_lock_data(2, "true");
        Run("click Main.btn_start", "click SelectAirPlane.Btn_Right", "click SelectAirPlane.Btn_Right");
        Assert.False(Shown("Btn_Right"));
        Assert.Contains("Img_Choose [choose]", Look());
        Run("click SelectAirPlane.Btn_Choose");
        Assert.Equal(2, Save.GetCur_Plane());
        Assert.Contains("Img_Choose [choosing]", Look());
        Assert.DoesNotContain(AndroidJavaObject.calls, call => call.StartsWith("GameVideo1"));
    }

    [Fact]
    public void ModePanelLeadsToLevelOrFreeModeAndBackHome()
    {
        // Opening the mode panel also shows an interstitial.
        Run("click Main.btn_start", "click SelectAirPlane.Btn_OpenMode");
        Assert.True(Shown("Pan_Mode"));
        Assert.Equal("ChaPing", LastCall);
        Run("click SelectAirPlane.Btn_CloseMode");
        Assert.False(Shown("Pan_Mode"));
        Run("click SelectAirPlane.Btn_Freedom");
        Assert.Equal(("Freedom", GAME_MODE.GAME_FREE), (Scene, GameController.Instance.game_mode));
        Run("click UIManager.Btn_BackHome", "click Main.btn_start", "click SelectAirPlane.Btn_SeletLv");
        Assert.Equal(("SelectLv", GAME_MODE.GAME_LV), (Scene, GameController.Instance.game_mode));
        Run("click SelectLv.Btn_BackHome", "click Main.btn_start", "click SelectAirPlane.Btn_BackHome");
        // The back button of the plane screen leads to Splash, while the other back buttons tested
        // here lead to Main.
        Assert.Equal("Splash", Scene);
    }

    [Fact]
    public void LockedLevelAsksForAVideoAndOpensOnTheNextTap()
    {
        Run("click Main.btn_start", "click SelectAirPlane.Btn_SeletLv");
        Assert.Contains("Lv_1 [lv_unlocked]", Look());
        Run("click SelectLv.SelectLevel 2");
        // A locked level keeps the scene as it is and asks for reward video 4.
        Assert.Equal(("SelectLv", "GameVideo1 4"), (Scene, LastCall));
        Assert.Contains("Lv_2 [lv_locked]", Look());
        Run("send AndroidObj AdSuccessCallBack 4");
        Assert.Equal("SelectLv", Scene);
        Assert.Contains("Lv_2 [lv_unlocked]", Look());
        // The reward only unlocks the level, so a second tap is needed to load Game.
        Run("click SelectLv.SelectLevel 2");
        Assert.Equal("Game", Scene);
        Assert.Contains("\"第 2 关\"", Look());
    }

    [Fact]
    public void PlaneRollsTakesOffFliesAndFallsWhenSlow()
    {
        Play(1);
        // One second at full throttle leaves the plane in STAY, still rolling on the ground.
        Run("throttle 1", "wait 1");
        Assert.Equal(PLANE_STATE.STAY, PlaneState);
        // After another second of throttle, the drag lifts the plane, and a second later it is
        // flying.
        Run("wait 1", "drag 0 -1", "wait 1");
        Transform plane = Plane.Instance.transform;
        Assert.Equal(PLANE_STATE.FLY, PlaneState);
        // The camera follows behind the plane along z.
        Assert.True(plane.position.y > 0f && Camera.main.transform.position.z < plane.position.z);
        Assert.True(GameObject.Find("height_arrows").transform.localPosition.y > -272f);
        Assert.True(int.Parse(GameObject.Find("speed").GetComponent<UnityEngine.UI.Text>().text) > 50);
        Assert.True(GameObject.Find("oil").GetComponent<UnityEngine.UI.Image>().fillAmount < 1f);
        // An untimed level counts up: 3 after the three one-second waits. The timed level uses a
        // different label.
        Assert.Contains("time_label \"时间\"\n      time \"3\"", Look());
        // Sound playback shows up in the redirected error stream, which is why the test reads it
        // from log.
        Assert.Contains("Plane plays planelong once", log.ToString());
        // With the drag released and no throttle, the plane slows and falls within four seconds.
        Run("release", "throttle 0", "wait 4");
        Assert.Equal(PLANE_STATE.FALLING, PlaneState);
    }

    [Fact]
    public void LowFuelWarnsAndAnEmptyTankDrops()
    {
        Play(1);
        Run("throttle 1", "wait 3");
        // Fuel is set just short of the warning, so one more second of burning at full throttle
        // brings up red_oil.
        speedmeter.Instance.oil_num = 2.02f;
        Assert.False(Shown("red_oil"));
        Run("wait 1");
        Assert.True(Shown("red_oil"));
        Assert.Equal(PLANE_STATE.FLY, PlaneState);
        // Thirty more seconds empty the tank, and an empty tank drops the plane even at full
        // throttle.
        Run("wait 30");
        Assert.Equal(PLANE_STATE.FALLING, PlaneState);
    }

    [Fact]
    public void ClimbingWinsLevel1SavesLevel2AndShowsTheWinPanelLater()
    {
        Play(1);
        Run("throttle 1", "wait 2", "drag 0 -1");
        // Polls in 0.1 s steps, at most 100 times. If the win never comes, the loop ends quietly
        // and the asserts below fail.
        for (int i = 0; i < 100 && Round != GAME_STATE.WIN; i++)
        {
            Run("wait 0.1");
        }
        // Winning level 1 unlocks entry 1, level 2, and nothing beyond it.
        Assert.True(Save.Get_level_lock_data(1) && !Save.Get_level_lock_data(2));
        // Right after the win the result panel is still hidden. It shows two seconds later.
        Assert.False(Shown("Panel_GameOver"));
        Run("wait 2");
        Assert.Contains("Panel_GameOver [win]", Look());
        Assert.True(Shown("Btn_Next"));
        Assert.Contains("SoundPlayer plays win once", log.ToString());
    }

    [Fact]
    public void OnlyLevel2IsWonByPassingTheMountain()
    {
        Play(1);
        // The same enter 10 command wins level 2 but not level 1, so the win rule depends on the
        // level.
        Run("enter 10");
        Assert.Equal(GAME_STATE.PLAYING, Round);
        Run("click UIManager.Btn_BackHome");
        Play(2);
        Run("enter 10");
        Assert.Equal(GAME_STATE.WIN, Round);
    }

    [Fact]
    public void CheckpointsOpenInOrderCountOnceAndThePointerTurnsToTheNext()
    {
        Play(4);
        // The collider is fetched while point_1 is still shown, because Find skips hidden objects.
        Collider first = GameObject.Find("point_1").GetComponent<Collider>();
        Assert.False(Shown("waring"));
        Run("enter 11");
        // Passing point_1 again after it has been counted must not count a second time. The round
        // still needs the two later enter commands to win.
        Plane.Instance.gameObject.SendMessage("OnTriggerEnter", first);
        Run("wait 0.1");
        Assert.True(Shown("point_2") && !Shown("point_3"));
        Assert.True(Shown("waring"));
        Run("enter 11", "enter 11");
        Assert.Equal(GAME_STATE.WIN, Round);
        // Winning level 4 unlocks entry 4, level 5.
        Assert.True(Save.Get_level_lock_data(4));
    }

    [Fact]
    public void TimedLevelCountsDownAndDropsThePlaneAtZero()
    {
        Play(5);
        // Level 5 is timed, so its label is the countdown, starting at 45.
        Assert.Contains("time_label \"倒计时\"\n      time \"45\"", Look());
        // 46 seconds run the clock past its end. It stops at 0 instead of going negative, and the
        // plane falls.
        Run("wait 46");
        Assert.Equal(PLANE_STATE.FALLING, PlaneState);
        Assert.Contains("time \"0\"", Look());
    }

    [Fact]
    public void TouchingTheGroundLosesWithoutNext()
    {
        Play(3);
        Run("hit 8");
        Assert.Equal(GAME_STATE.LOSE, Round);
        Assert.Contains("Panel_GameOver [lose]", Look());
        // A loss hides Next, turns off the plane's script and unlocks nothing.
        Assert.False(Shown("Btn_Next") || Plane.Instance.enabled || Save.Get_level_lock_data(3));
        Run("click UIManager.Btn_Next");
        // Clicking the hidden Next still goes through, but the level stays at 3.
        Assert.Equal(3, Common.cur_lv);
    }

    [Fact]
    public void LastLevelShowsNoNextAndNextOrJumpReturnsToMain()
    {
        Play(10);
        // Ten enter commands clear level 10, and the 2.1 s wait passes the delay before the result
        // panel shows.
        for (int i = 0; i < 10; i++)
        {
            Run("enter 11");
        }
        Run("wait 2.1");
        Assert.Contains("Panel_GameOver [win]", Look());
        // The last level has no next one, so Next is hidden and entry 10 stays locked.
        Assert.False(Shown("Btn_Next") || Save.Get_level_lock_data(10));
        Run("click UIManager.Btn_Next");
        Assert.Equal("Main", Scene);
        Play(10);
        Run("click UIManager.JumpLv");
        // On the last level, JumpLv returns to Main and leaves cur_lv at 10.
        Assert.Equal(("Main", 10), (Scene, Common.cur_lv));
    }

    [Fact]
    public void InGameButtonsPauseResumeSoundNextJumpRestartAndGoHome()
    {
        Play(1);
        Run("throttle 1", "click UIManager.Btn_Pause", "wait 1");
        // Pause sets timeScale to 0, so the plane stays at z 0 through the wait despite full
        // throttle. Pausing also shows an interstitial.
        Assert.Equal((0f, "ChaPing", 0f), (Time.timeScale, LastCall, Plane.Instance.transform.position.z));
        Assert.True(Shown("Pause_panel"));
        Run("click UIManager.Btn_Resume");
        Assert.True(Time.timeScale == 1f && !Shown("Pause_panel"));
        Run("click UIManager.Btn_Sound");
        // The sound toggle stops and restarts the plane's AudioSource together with the on icon.
        Assert.False(Plane.Instance.GetComponent<AudioSource>().isPlaying || Shown("on"));
        Run("click UIManager.Btn_Sound");
        Assert.True(Plane.Instance.GetComponent<AudioSource>().isPlaying && Shown("on"));
        // Next and then JumpLv each move up one level, from 1 to 3, without leaving Game. Restart
        // then reloads that level with the plane back at z 0.
        Run("click UIManager.Btn_Next", "click UIManager.JumpLv", "wait 1", "click UIManager.Btn_Restart");
        Assert.Equal(("Game", 3, 0f), (Scene, Common.cur_lv, Plane.Instance.transform.position.z));
        Run("click UIManager.Btn_BackHome");
        Assert.Equal("Main", Scene);
    }

    [Fact]
    public void FreeFlightPlaysLevel1WithNoGoalUntilTheCrash()
    {
        // Set to 7 to show that free flight resets it to 1.
        Common.cur_lv = 7;
        Run("click Main.btn_start", "click SelectAirPlane.Btn_Freedom", "throttle 1", "wait 2", "drag 0 -1", "wait 15");
        Assert.Equal(1, Common.cur_lv);
        Assert.Contains("\"第 1 关\"", Look());
        // After 15 s of climbing, the round is still going and the plane is held at exactly 200 in
        // height.
        Assert.Equal((GAME_STATE.PLAYING, 200f), (Round, Plane.Instance.transform.position.y));
        Run("hit 8");
        Assert.Equal(GAME_STATE.LOSE, Round);
        Run("click UIManager.Btn_Restart");
        // Restart after a loss in free flight reloads Freedom, not Game.
        Assert.Equal("Freedom", Scene);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        // Plane 1 is unlocked by video 3, and level 3 by video 4. Reward 4 answers the tap on the
        // locked level 3.
        Run("click Main.btn_start", "click SelectAirPlane.Btn_Right", "click SelectAirPlane.Btn_Choose",
            "send AndroidObj AdSuccessCallBack 3", "click SelectAirPlane.Btn_SeletLv", "click SelectLv.SelectLevel 3",
            "send AndroidObj AdSuccessCallBack 4");
        // Restart keeps the same prefs file, so the saved unlocks have to survive the reset of the
        // statics.
        Restart();
        Run("click Main.btn_start");
        Assert.True(Shown("model_1"));
        Assert.Contains("Img_Choose [choosing]", Look());
        Run("click SelectAirPlane.Btn_SeletLv");
        Assert.Contains("Lv_3 [lv_unlocked]", Look());
    }

    [Fact]
    public void RewardGoesOnlyToTheCallbackBoundForItsNumber()
    {
        int level = 0, plane = 0;
        // Kept in a variable so that the same delegate can be removed later.
        AndroidTool.AdCallBack onLevel = () => level++;
        AndroidTool.single.CallAdEvent(AndroidToolEnum.Level, onLevel);
        AndroidTool.single.CallAdEvent(AndroidToolEnum.Plan, () => plane++);
        // Reward 4 reaches only the Level callback. The Plan callback is bound to another number
        // and is not called.
        Run("send AndroidObj AdSuccessCallBack 4");
        Assert.Equal((1, 0), (level, plane));
        AndroidTool.single.RemoveEvent(AndroidToolEnum.Level, onLevel);
        // With the Level delegate removed, reward 4 calls nothing, and a message naming Level is
        // logged instead.
        Run("send AndroidObj AdSuccessCallBack 4");
        Assert.Equal((1, 0), (level, plane));
        Assert.Contains("此委托没有数据Level", log.ToString());
    }

    [Fact]
    public void AndroidBridgeCallsAndTheChannelsButtons()
    {
        AndroidTool tool = AndroidTool.single;
        // Clears the calls made during boot, so the list holds just these nine.
        AndroidJavaObject.calls.Clear();
        tool.ShowInterstitial();
        tool.ShowButtonInterstitial();
        tool.KeFu();
        tool.MoreGame();
        tool.YinSi();
        tool.ExitCallBack();
        tool.TimerAD();
        tool.DeleteAllAD();
        tool.IniVersion();
        Assert.Equal(new[] { "ChaPing", "BtnChaPing", "KeFu", "MoreGame", "YinSi", "U3DToAndroidExit", "TimerAD", "DeleteAllAD", "Version" },
            AndroidJavaObject.calls);
        Assert.Equal("", tool.GetVersion());
        // Under Vivo, UpdateVersion keeps the first named button shown and hides the second. Under
        // Oppo the same click shows Btn_MoreGame again.
        Run("send AndroidObj SetVersion Vivo", "click AndroidTool.UpdateVersion Btn_KeFu Btn_MoreGame");
        Assert.True(Shown("Btn_KeFu") && !Shown("Btn_MoreGame"));
        Run("send AndroidObj SetVersion Oppo", "click AndroidTool.UpdateVersion Btn_KeFu Btn_MoreGame");
        Assert.True(Shown("Btn_MoreGame"));
        Assert.Equal("Oppo", tool.GetVersion());
    }

    [Fact]
    public void ADManagerStaysOneAndItsRewardUnlocksTheLevelAndPlane()
    {
        Run("click Main.btn_start", "click SelectAirPlane.Btn_BackHome", "wait 0.1");
        // Main has loaded a second time, yet only one ADManager exists.
        Assert.Equal(("Main", 1), (Scene, Object.FindObjectsOfType<ADManager>().Length));
        Run("click Main.btn_start", "click SelectAirPlane.Btn_Right", "click SelectAirPlane.Btn_SeletLv",
            "click SelectLv.SelectLevel 5", "send ADManager ShowReward ok");
        // The ok reward unlocks the level last tapped, level 5 at entry 4, and the plane on the
        // selector, plane 1, in one go.
        Assert.True(Save.Get_level_lock_data(4) && Save.Get_plane_lock_data(1));
        Assert.Contains("Lv_5 [lv_unlocked]", Look());
    }

    [Fact]
    public void DebugMarkerStandsOnTheCircleTowardThePlane()
    {
        Run("click Main.btn_start", "click SelectAirPlane.Btn_Freedom", "throttle 1", "wait 3");
        Transform marker = GameObject.Find("C").transform;
        // After three seconds of free flight, the marker C sits 300 from its parent's origin on
        // the negative x side, turned to 180 degrees.
        Assert.Equal((-300f, 0f), (MathF.Round(marker.localPosition.x, 2), MathF.Round(marker.localPosition.y, 2)));
        Assert.Equal(180f, marker.localEulerAngles.z, 1f);
    }
}
