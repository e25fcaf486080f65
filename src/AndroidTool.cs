using System;
using System.Collections.Generic;

using UnityEngine;
/// <summary>
/// Andriod的接口 工具
/// </summary>
public class AndroidTool : MonoBehaviour
{
    private string evaluating = "EVALUATING";
    /// <summary>
    /// Created on first access as a persistent object named by objName, so callers never place it
    /// in a scene.
    /// </summary>
    public static AndroidTool single
    {
        get
        {
            //本身为空，则动态创建实例
            if (_single == null)
            {
                GameObject g = new GameObject(objName);
                _single = g.AddComponent<AndroidTool>();
                DontDestroyOnLoad(g);
            }
            return _single;
        }
    }
    private static AndroidTool _single;
    AndroidJavaClass jc;
    AndroidJavaObject jo;
    /// <summary>
    /// 物体名字
    /// </summary>
    private static string objName = "AndroidObj";
    /// <summary>
    /// 观看视频广告
    /// </summary>
    private static string rewardVideo = "GameVideo1";
    /// <summary>
    /// 插屏广告
    /// </summary>
    private static string interstitial = "ChaPing";
    /// <summary>
    /// 按钮插屏广告
    /// </summary>
    private static string buttonInterstitial = "BtnChaPing";
    /// <summary>
    /// 联系客服
    /// </summary>
    private static string keFu = "KeFu";
    /// <summary>
    /// 更多精彩
    /// </summary>
    private static string moreGame = "MoreGame";
    /// <summary>
    /// 退出界面广告
    /// </summary>
    private static string exitAd = "U3DToAndroidExit";
    /// <summary>
    /// 计时广告
    /// </summary>
    private static string timerAd = "TimerAD";
    /// <summary>
    ///删除广告
    /// </summary>
    private static string deleteAllAd = "DeleteAllAD";
    /// <summary>
    ///隐私协议
    /// </summary>
    private static string yinSi = "YinSi";

    private static string Version = "Version";
    // 委托 保存所有需要绑定的函数( 注意  ： Andriod中的广告播放分为  ： 1.播放前   2.播放中    3.播放错误   )
    //  Action：只对 播放中的函数进行记录
    // 不能传参
    Dictionary<int, Delegate> actions;

    /// <summary>
    /// Every AndroidToolEnum value gets a null slot up front, so the indexers in CallAdEvent and
    /// AdSuccessCallBack never miss a key for a defined enum value.
    /// </summary>
    private void Awake()
    {
        actions = new Dictionary<int, Delegate>();
        foreach (int item in Enum.GetValues(typeof(AndroidToolEnum)))
        {
            actions.Add(item, null);
        }

        // Calls below go to the current Android activity; outside an Android player these JNI
        // lookups are not backed by a Java runtime.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    public delegate void AdCallBack();


    /// <summary>
    /// 选择版本函数
    /// </summary>
    public void IniVersion()
    {
        Debug.Log(string.Format("选择版本"));
        jo.Call(Version);
    }

    /// <summary>
    /// 绑定视频回调函数
    /// </summary>
    /// <param name="type"></param>
    /// <param name="CallBack"></param>
    public void CallAdEvent(AndroidToolEnum type, AdCallBack callBack)
    {
        // Replaces rather than adds to any callback already stored for this type, then asks the
        // activity to play the video with the type's integer as a string.
        actions[(int)type] = callBack;
        ShowRewardVideo(type);
    }
    /// <summary>
    /// 带参数的广告
    /// </summary>
    /// <param name="i"></param>
    private void ShowRewardVideo(AndroidToolEnum i = AndroidToolEnum.None)
    {
        Debug.Log(string.Format("视频广告{0}", i));
        // The enum is sent as its integer text, for example "3", and comes back unchanged through
        // AdSuccessCallBack.
        jo.Call(rewardVideo, ((int)i).ToString());
    }
    /// <summary>
    /// 插屏广告
    /// </summary>
    public void ShowInterstitial()
    {
        Debug.Log(string.Format("插屏广告"));
        jo.Call(interstitial);
    }
    /// <summary>
    /// 按钮
    /// </summary>
    public void ShowButtonInterstitial()
    {
        Debug.Log(string.Format("按钮插屏广告"));
        jo.Call(buttonInterstitial);
    }
    /// <summary>
    /// 联系客服
    /// </summary>
    public void KeFu()
    {
        Debug.Log("联系客服");
        jo.Call(keFu);
    }
    /// <summary>
    /// 更多精彩
    /// </summary>
    public void MoreGame()
    {
        Debug.Log("更多精彩");
        jo.Call(moreGame);
    }
    /// <summary>
    /// 隐私协议
    /// </summary>
    public void YinSi()
    {
        Debug.Log("隐私协议");
        jo.Call(yinSi);
    }
    /// <summary>
    /// 退出界面广告 （显示广告）
    /// </summary>
    public void ExitCallBack()
    {
        Debug.Log(string.Format("退出广告"));
        jo.Call(exitAd);
    }
    /// <summary>
    /// 计时广告 （显示广告）
    /// </summary>
    public void TimerAD()
    {
        Debug.Log(string.Format("计时广告"));
        jo.Call(timerAd);
    }
    /// <summary>
    /// 删除广告
    /// </summary>
    public void DeleteAllAD()
    {
        Debug.Log(string.Format("删除广告"));
        jo.Call(deleteAllAd);
    }
    /// <summary>
    /// 统一的回调函数名字
    /// </summary>
    /// <param name="iStr"></param>
    void AdSuccessCallBack(string iStr = "0")
    {
        int a = int.Parse(iStr); //这就是公共的
        // A reward reported with no bound callback raises an exception instead of being ignored.
        if (actions[a] == null)
        {
            throw new Exception(string.Format("此委托没有数据{0}", (AndroidToolEnum)a));
        }
        else
        {
            (actions[a] as AdCallBack)();
        }
    }
    /// <summary>
    /// 删除视频回调
    /// </summary>
    /// <param name="type"></param>
    /// <param name="CallBack"></param>
    public void RemoveEvent(AndroidToolEnum type, AdCallBack callBack)
    {
        // Delegate subtraction leaves null when the last handler is removed, so a later callback
        // for this type throws.
        actions[(int)type] = (actions[(int)type] as AdCallBack) - callBack;
    }
    /// <summary>
    /// 设置平台
    /// </summary>
    /// <param name="_A"></param>
    public void SetVersion(string _A)
    {
        PlayerPrefs.SetString("VersionNum", _A);
    }
    /// <summary>
    /// 获取版本
    /// </summary>
    /// <returns></returns>
    public string GetVersion()
    {
        // Empty when SetVersion was never called, which matches none of the branches in
        // UpdateVersion.
        return PlayerPrefs.GetString("VersionNum", "");
    }
    /// <summary>
    /// 刷新版本
    /// </summary>
    /// <param name="kefu"></param>
    /// <param name="moregame"></param>
    public void UpdateVersion(GameObject kefu, GameObject moregame)
    {
        // Only "Vivo" and "Oppo" turn buttons on; buttons are never hidden here, so their default
        // state comes from the scene.
        Debug.Log("zzz更新版本配置");
        string a = GetVersion();
        if (a == "Vivo")
        {
            kefu.SetActive(true);
        }
        else if (a == "Oppo")
        {
            kefu.SetActive(true);
            moregame.SetActive(true);
        }
        else if (a == "Other")
        {

        }
    }
}
