/*
 * Drives the title screen. Start begins loading the SelectAirPlane scene in the background but
 * holds its activation until the start button is pressed. It also syncs the sound toggle icons
 * with Common.is_play_sound and starts the music. The other buttons forward to AndroidTool for
 * ads, support, more games, privacy and exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
    public AsyncOperation async;
    public Transform sound;
    public GameObject moreGameButton;

    void Start()
    {
        AndroidTool.single.IniVersion();
        async = SceneManager.LoadSceneAsync("SelectAirPlane");
        // The scene finishes loading but stays hidden until btn_start sets this to true.
        async.allowSceneActivation = false;
        //声音按钮状态
        if (!Common.is_play_sound)
        {
            // Child 0 is shown while sound is on and child 1 while it is off, the same pairing
            // that Btn_Sound uses.
            sound.GetChild(0).gameObject.SetActive(false);
            sound.GetChild(1).gameObject.SetActive(true);
        }
        SoundManager.Instance.PlayMusic();
    }

    /// <summary>
    /// 刷新渠道 显示更多小游戏按钮
    /// </summary>
    public void Qudao_Call()
    {
        moreGameButton.SetActive(true);
    }

    public void btn_start()
    {
        Debug.Log("开始游戏");
        async.allowSceneActivation = true;
        AndroidTool.single.ShowInterstitial();
    }
    /// <summary>
    /// 点击事件  更多小游戏
    /// </summary>
    public void Btn_MoreGame()
    {
        AndroidTool.single.MoreGame();
    }
    public void Btn_KeFu()
    {
        AndroidTool.single.KeFu();
    }
    public void Btn_YinSi()
    {
        AndroidTool.single.YinSi();
    }

    public void btn_exit()
    {
        AndroidTool.single.ExitCallBack();
    }

    //声音按钮
    public void Btn_Sound()
    {
        // Flips the global flag, swaps the two icons and starts or stops the music to match.
        Common.is_play_sound = !Common.is_play_sound;
        sound.GetChild(0).gameObject.SetActive(Common.is_play_sound);
        sound.GetChild(1).gameObject.SetActive(!Common.is_play_sound);
        if (Common.is_play_sound)
        {
            SoundManager.Instance.PlayMusic();
        }
        else
        {
            SoundManager.Instance.StopMusic();
        }
    }
}
