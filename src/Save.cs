/*
 * Persists player progress in PlayerPrefs. The selected plane is stored as an int, and plane and
 * level unlock flags are stored as strings under keys such as "plane_3" and "level_3". Data
 * declares the same three kinds of values as a plain holder.
 */
using UnityEngine;

public class Data
{
    //记录每个关卡的解锁
    public bool[] level_lock_data;
    //记录每个飞机的解锁
    public bool[] plane_lock_data;
    //记录当前选择的飞机
    public int cur_plane;

}
public class Save
{
    /// <summary>
    /// 设置当前飞机
    /// </summary>
    /// <param name="cur_plane"></param>
    public static void SetCur_Plane(int cur_plane)
    {
        PlayerPrefs.SetInt("cur_plane", cur_plane);
    }
    /// <summary>
    /// 获取当前飞机
    /// </summary>
    /// <returns></returns>
    public static int GetCur_Plane()
    {
        // With no saved value this returns 0, the first plane.
        return PlayerPrefs.GetInt("cur_plane");
    }

    public static void Set_plane_lock_data(int plane_index, string islock)
    {
        PlayerPrefs.SetString("plane_" + plane_index, islock);
    }
    public static void Set_level_lock_data(int level_index, string islock)
    {
        // GameController writes "true" to slot cur_lv after a win.
        PlayerPrefs.SetString("level_" + level_index, islock);
    }
    public static bool Get_level_lock_data(int level_index)
    {
        // Only the exact string "true" counts as unlocked. A missing key returns the empty default
        // and reads as locked, as does any other text.
        if (PlayerPrefs.GetString("level_" + level_index) == "true")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 获取飞机解锁状态
    /// </summary>
    /// <param name="plane_index"></param>
    public static bool Get_plane_lock_data(int plane_index)
    {
        if (PlayerPrefs.GetString("plane_" + plane_index) == "true")
        {
            return true;
        }
        return false;
    }
}
