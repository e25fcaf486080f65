/*
 * Holds game-wide static settings: the current level, the sound switch, the chosen airplane and
 * the last result, plus per-level mission text, time limit, timer mode, fuel capacity and fuel
 * rate.
 */
using UnityEngine;

//全局变量
public class Common
{
    /// <summary>
    /// Levels are numbered from 1, and each per-level array has ten entries read at cur_lv - 1, so
    /// level 5 uses game_time[4] = 45.
    /// </summary>
    public static int cur_lv = 10;
    //是否播放声音
    public static bool is_play_sound = true;
    //飞机样式
    public static int cur_AirPlane = 0;
    //是否赢了
    public static bool is_win = true;
    //关卡任务文字
    public static string[] game_text = new string[] { "成功起飞", "穿过一座山脉", "穿过一个记分点", "穿过三个记分点", "在规定时间内穿过一个记分点", "在规定时间内穿过三个记分点", "在油量不足的情况穿过两个记分点", "在油量不足的情况穿过五个记分点", "在规定时间内穿过八个记分点", "在规定时间内穿过十个记分点" };
    //游戏时间
    public static int[] game_time = new int[] { 0, 0, 0, 0, 45, 100, 0, 0, 250, 300 };
    //是否显示时间
    public static bool[] game_isShowTime = new bool[] { false, false, false, false, true, true, false, false, true, true };
    //游戏最大油量
    public static float[] game_max_oil = new float[] { 10, 10, 10, 10, 10, 10, 15, 30, 30, 40 };
    //游戏转换比率
    public static float[] game_oil = new float[] { 1, 1, 1, 1, 1, 1, 0.7f, 0.5f, 1, 1 };
}
