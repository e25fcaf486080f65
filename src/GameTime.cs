/*
 * Shows the level number and mission text and runs a one-second clock. Untimed levels count up
 * from zero. Timed levels count down from their limit and set the plane to falling when the clock
 * reaches zero. All values come from Common's per-level arrays at cur_lv - 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTime : MonoBehaviour
{
    public Text tex_time;
    public Text tex_lv;
    //关卡任务文本
    public Text tex_mission;

    private float game_time;
    private int cur_time;
    private bool is_update = true;

    void Start()
    {
        if (!Common.game_isShowTime[Common.cur_lv - 1])
        {
            // Untimed levels change the caption on the time text's parent.
            tex_time.transform.parent.GetComponent<Text>().text = "时间";
        }
        //获取游戏时间
        cur_time = Common.game_time[Common.cur_lv - 1];
        //显示时间
        tex_time.text = cur_time + "";
        //显示关卡数
        tex_lv.text = Common.cur_lv + "";
        //显示关卡任务
        tex_mission.text = Common.game_text[Common.cur_lv - 1];
    }
    void Update()
    {
        if (!is_update)
        {
            return;
        }
        game_time += Time.deltaTime;

        // The accumulator restarts at 0, which drops any time beyond the full second.
        if (game_time >= 1f)
        {
            if (!Common.game_isShowTime[Common.cur_lv - 1])
            {
                cur_time += 1;
            }
            else
            {
                cur_time -= 1;
                // For example, level 5 starts at 45 and reaches 0 after 45 ticks. The clock then
                // stops for good and the plane is set to FALLING.
                if (cur_time <= 0)
                {
                    is_update = false;
                    Plane.Instance.plane_state = PLANE_STATE.FALLING;
                }
            }
            //重置时间
            game_time = 0f;

            //显示时间
            tex_time.text = cur_time + "";

        }
    }
}
