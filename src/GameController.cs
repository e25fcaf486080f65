/*
 * Tracks whether a round is playing, won or lost, and runs the end-of-round steps. Plane calls
 * InitGame when the scene starts, and Plane and HitCollision report outcomes through GameWin and
 * GameLose. Both act only while the state is PLAYING, so the first outcome sticks. A win requests
 * an interstitial, plays the win sound, stops the camera follow, records the result in Common,
 * unlocks the next level and opens the result screen two seconds later. A loss does the same at
 * once with the lose sound.
 */
using UnityEngine;

//游戏管理类
public class GameController : MonoBehaviour
{
    private static GameController instance;
    //游戏状态
    [HideInInspector]
    public GAME_STATE game_state = GAME_STATE.PLAYING;
    /// <summary>
    /// 游戏模式 
    /// </summary>
    public GAME_MODE game_mode;
    public static GameController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameController();
            }
            return instance;
        }
    }

    /// <summary>
    /// Each Awake replaces the static reference, and the object survives scene loads.
    /// </summary>
    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void InitGame()
    {
        game_state = GAME_STATE.PLAYING;
    }
    //游戏胜利
    public void GameWin()
    {
        print("gamewin-----------" + game_state);
        if (game_state == GAME_STATE.PLAYING)
        {
            // The interstitial request through AndroidTool is skipped only in the macOS editor.
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                print("IosGameWin");
                AndroidTool.single.ShowInterstitial();
            }

            //音乐
            Plane.Instance.GetComponent<AudioSource>().Stop();
            SoundManager.Instance.PlaySound("win");

            //摄像机禁止跟随
            Camera.main.gameObject.GetComponent<SmoothFollowCSharp>().enabled = false;

            print("GameWin");
            // Win runs two seconds later to open the result panel. The state switches to WIN right
            // away, so calls made during the delay are ignored.
            Invoke("Win", 2f);
            //游戏状态
            game_state = GAME_STATE.WIN;
            //是否赢
            Common.is_win = true;

            // Unlocks the next level (slot cur_lv is level cur_lv + 1); the last level writes
            // nothing because there is no next level to open.
            if (Common.cur_lv < Common.game_text.Length)
            {
                Save.Set_level_lock_data(Common.cur_lv, "true");
            }
        }
    }

    //游戏失败
    public void GameLose()
    {
        if (game_state == GAME_STATE.PLAYING)
        {
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                print("IosGameLose");
                AndroidTool.single.ShowInterstitial();
            }

            SoundManager.Instance.StopSound();
            SoundManager.Instance.PlaySound("lose");
            Camera.main.gameObject.GetComponent<SmoothFollowCSharp>().enabled = false;
            // Unlike a win, a loss also disables the Plane component and opens the result panel at
            // once.
            Plane.Instance.enabled = false;
            UIManager.Instance.GameOver(false);
            print("GameLose");
            //游戏状态
            game_state = GAME_STATE.LOSE;
            //是否赢
            Common.is_win = false;
        }
    }

    private void Win()
    {
        UIManager.Instance.GameOver(true);
    }
}
