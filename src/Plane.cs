/*
 * Flies the player's plane as a per-frame state machine. It rolls along the ground in STAY until
 * forward speed reaches 5, steers in FLY, drops in FALLING and coasts after the last score point
 * in OVER. In FLY, the speed slider and joystick set target speeds and angles through the Cur_Max
 * properties, and each current value eases toward its target at a fixed rate. The instance is
 * shared through a static set in Awake. GameTime and HitCollision change its state or advance its
 * score points from outside, and speedmeter receives speed and fuel each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Plane : MonoBehaviour
{
    /// <summary>
    /// Public so other scripts can force a transition; GameTime sets FALLING when a countdown runs
    /// out.
    /// </summary>
    public PLANE_STATE plane_state = PLANE_STATE.STAY;
    float cur_up_angle;
    /// <summary>
    /// Pitch limit in degrees. Cur_Max_Up_Angle scales it by stick y, and FALLING pitches toward
    /// it.
    /// </summary>
    const float Max_Up_Angle = 40;
    float cur_turn_angle;
    const float Max_Turn_Angle = 60;
    //  飞机的 前进
    float cur_forward_speed;
    /// <summary>
    /// Top forward speed, reached at slider value 1. It is also the forward acceleration used while
    /// falling.
    /// </summary>
    const float Max_forward_Speed = 25f;

    float cur_turn_speed;
    /// <summary>
    /// Top lateral speed. It is also used as the pitch rate in degrees per second and as the
    /// speedometer scale.
    /// </summary>
    const float Max_turn_Speed = 10f;

    float cur_up_speed;
    const float Max_up_Speed = 5;

    private static Plane instance;
    public Transform plane;
    // 飞机的 左右 改变
    float turn_angle;
    /// <summary>
    /// Ramp factors between 0 and 1 that ease pitch and bank changes in. Each rises and falls at 4
    /// per second, so a reversal takes about 0.25 s to reach its full rate.
    /// </summary>
    float up_speed_mul;
    float down_speed_mul;
    float left_speed_mul;
    float right_speed_mul;
    public JoyStick joystick;
    //速度值
    public Slider speed_slider;
    //油量
    [HideInInspector]
    private float oil_reduced = 200;
    //记分点父物体
    public Transform AddScore;
    //当前关卡记分点父物体
    [HideInInspector]
    public Transform score_point_par;
    //通过了的记分点数量
    [HideInInspector]
    public int pass_score_point_count = 1;

    //飞机飞行音效
    public AudioClip planesound;

    /// <summary>
    /// Other scripts reach the plane through this; Awake stores the scene's instance.
    /// </summary>
    public static Plane Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Plane();
            }
            return instance;
        }
    }
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
       // Free mode always uses level 1's data, overriding any chosen level.
       if (GameController.Instance.game_mode == GAME_MODE.GAME_FREE)
        {
            Common.cur_lv = 1;
        }
        // Only the child at the chosen airplane index is shown, so cur_AirPlane must be a valid
        // child index.
        transform.GetChild(Common.cur_AirPlane).gameObject.SetActive(true);
        GameController.Instance.InitGame();
        // DeltaAngle maps Unity's 0–360 pitch to -180–180, so a model tilted to 350 degrees starts
        // at -10 and the easing toward targets in -40..40 does not swing the long way round.
        cur_up_angle = Mathf.DeltaAngle(0, plane.eulerAngles.x);
        // Yaw is kept in its own accumulator so that FLY can rebuild the full rotation from pitch,
        // yaw and bank each frame.
        turn_angle = transform.localEulerAngles.y;

        //获取当前关卡记分点
        if (AddScore != null && AddScore.Find("Level_" + Common.cur_lv))
        {
            AddScore.Find("Level_" + Common.cur_lv).gameObject.SetActive(true);
            score_point_par = AddScore.Find("Level_" + Common.cur_lv);
            pass_score_point_count = score_point_par.childCount;
        }
        //音效
        if (!Common.is_play_sound)
        {
            transform.GetComponent<AudioSource>().Stop();
        }
        // Background music always stops on entering the flight scene, whether or not sound is on.
        SoundManager.Instance.StopMusic();
    }

    void Update()
    {

        switch (plane_state)
        {
            // Rolls forward on the ground until throttle lifts speed to 5, then switches to flying
            // and starts the engine sound if sound is on.
            case PLANE_STATE.STAY:
                transform.Translate(0, 0, cur_forward_speed * Time.deltaTime);
                // Takeoff needs a speed of 5, but FLY only falls below 3, so a plane already
                // airborne keeps flying at speeds between 3 and 5.
                if (cur_forward_speed >= 5)
                {
                    plane_state = PLANE_STATE.FLY;
                    GetComponent<AudioSource>().clip = planesound;
                    if (Common.is_play_sound)
                    {
                        GetComponent<AudioSource>().PlayOneShot(planesound);
                    }
                }
                break;

            // After the last score point the plane keeps its current lateral, vertical and forward
            // speeds with no steering. Forward speed still eases toward the slider target
            // afterwards.
            case PLANE_STATE.OVER:
                transform.Translate(cur_turn_speed * Time.deltaTime, cur_up_speed * Time.deltaTime, cur_forward_speed * Time.deltaTime);
                break;

            case PLANE_STATE.FLY:
                #region 转弯
                // Lateral speed moves toward 10 × stick x at 2 per second. It snaps to the target
                // once within 0.1, so it stops instead of stepping back and forth across the
                // target.
                if (Mathf.Abs(Cur_Max_Turn_Speed - cur_turn_speed) <= 0.1f)
                {
                    cur_turn_speed = Cur_Max_Turn_Speed;
                }
                else
                {
                    if (Cur_Max_Turn_Speed > cur_turn_speed)
                    {

                        cur_turn_speed += Time.deltaTime * 2f;

                    }
                    else
                    {
                        cur_turn_speed -= Time.deltaTime * 2f;
                    }
                }
                #endregion

                #region 上升
                // Pitch eases toward 40 × stick y. The multiplier for the active direction climbs
                // to 1 while the opposite one decays to 0, and pitch changes at 10 degrees per
                // second times that multiplier. For example, one frame after a reversal at dt
                // 0.05, up_speed_mul is 0.2 and pitch moves 0.1 degree.
                if (Mathf.Abs(Cur_Max_Up_Angle - cur_up_angle) <= 0.1f)
                {
                    cur_up_angle = Cur_Max_Up_Angle;
                }
                else
                {
                    if (Cur_Max_Up_Angle > cur_up_angle)
                    {
                        if (up_speed_mul < 1)
                        {
                            up_speed_mul += Time.deltaTime * 4;
                            if (up_speed_mul >= 1)
                            {
                                up_speed_mul = 1;
                            }
                        }
                        if (down_speed_mul > 0)
                        {
                            down_speed_mul -= Time.deltaTime * 4;
                            if (down_speed_mul <= 0)
                            {
                                down_speed_mul = 0;
                            }
                        }
                        cur_up_angle += Time.deltaTime * Max_turn_Speed * up_speed_mul;
                    }
                    else
                    {
                        if (down_speed_mul < 1)
                        {
                            down_speed_mul += Time.deltaTime * 4;
                            if (down_speed_mul >= 1)
                            {
                                down_speed_mul = 1;
                            }
                        }
                        if (up_speed_mul > 0)
                        {
                            up_speed_mul -= Time.deltaTime * 4;
                            if (up_speed_mul <= 0)
                            {
                                up_speed_mul = 0;
                            }
                        }
                        cur_up_angle -= Time.deltaTime * Max_turn_Speed * down_speed_mul;
                    }
                }
                #endregion

                #region 倾斜
                // Bank follows the same scheme toward 60 × stick x at up to 20 degrees per second,
                // and it is applied negated as the z rotation.
                if (Mathf.Abs(Cur_Max_Turn_Angle - cur_turn_angle) <= 0.1f)
                {
                    cur_turn_angle = Cur_Max_Turn_Angle;
                }
                else
                {
                    if (Cur_Max_Turn_Angle > cur_turn_angle)
                    {
                        if (left_speed_mul < 1)
                        {
                            left_speed_mul += Time.deltaTime * 4;
                            if (left_speed_mul >= 1)
                            {
                                left_speed_mul = 1;
                            }
                        }
                        if (right_speed_mul > 0)
                        {
                            right_speed_mul -= Time.deltaTime * 4;
                            if (right_speed_mul <= 0)
                            {
                                right_speed_mul = 0;
                            }
                        }
                        cur_turn_angle += Time.deltaTime * 20 * left_speed_mul;
                    }
                    else
                    {
                        if (right_speed_mul < 1)
                        {
                            right_speed_mul += Time.deltaTime * 4;
                            if (right_speed_mul >= 1)
                            {
                                right_speed_mul = 1;
                            }
                        }
                        if (left_speed_mul > 0)
                        {
                            left_speed_mul -= Time.deltaTime * 4;
                            if (left_speed_mul <= 0)
                            {
                                left_speed_mul = 0;
                            }
                        }
                        cur_turn_angle -= Time.deltaTime * 20 * right_speed_mul;
                    }
                }
                #endregion

                #region 上下移动
                // Vertical speed eases toward -5 × stick y at 0.5 per second. With stick y = 1 the
                // targets are pitch +40, which in Unity tilts the nose down, and vertical speed
                // -5, so pushing the stick up makes the plane dive.
                if (Mathf.Abs(Cur_Max_Up_Speed - cur_up_speed) <= 0.1f)
                {
                    cur_up_speed = Cur_Max_Up_Speed;
                }
                else
                {
                    if (Cur_Max_Up_Speed > cur_up_speed)
                    {
                        cur_up_speed += Time.deltaTime / 2f;
                    }
                    else
                    {
                        cur_up_speed -= Time.deltaTime / 2f;
                    }
                }
                #endregion

                // Yaw accumulates at 5 degrees per second at full stick x and is never clamped.
                turn_angle += joystick.stickPos.x * Time.deltaTime * 5;
                // The whole rotation is rebuilt from the tracked values. Translate then moves
                // along local axes: x is lateral, y vertical and z forward.
                transform.localEulerAngles = new Vector3(cur_up_angle, turn_angle, -cur_turn_angle);
                transform.Translate(cur_turn_speed * Time.deltaTime, cur_up_speed * Time.deltaTime, cur_forward_speed * Time.deltaTime);
                //限制飞机高度不能超出 200f
                if (transform.position.y >= 200)
                {
                    transform.position = new Vector3(transform.position.x, 200, transform.position.z);
                }
                #region 判断当前速度和油量 是都可以继续飞行
                // Falling starts once fuel is out or speed drops under 3, and the engine
                // AudioSource is disabled.
                if (speedmeter.Instance.oil_num <= 0 || cur_forward_speed < 3)
                {
                    plane_state = PLANE_STATE.FALLING;
                    SoundManager.Instance.PlaySound("planelong");
                    GetComponent<AudioSource>().enabled = false;
                }
                #endregion

                #region 第一关 飞到指定高度即胜利
                // Level 1 only requires taking off: reaching local height 15 in level mode wins.
                // GameWin ignores repeat calls once the state has left PLAYING, so only the first
                // frame's call takes effect.
                if (Common.cur_lv == 1 && transform.localPosition.y >= 15 && GameController.Instance.game_mode == GAME_MODE.GAME_LV)
                {
                    GameController.Instance.GameWin();
                }
                #endregion
                break;
            // Vertical speed drops by 5 per second each second, forward speed climbs toward 25 and
            // pitch climbs toward 40 degrees nose-down. The return skips the speed easing and the
            // speedometer and fuel updates below.
            case PLANE_STATE.FALLING:
                // <= 重力
                cur_up_speed -= 5 * Time.deltaTime;
                if (cur_forward_speed <= Max_forward_Speed)
                {
                    cur_forward_speed += Max_forward_Speed * Time.deltaTime;
                }
                if (cur_up_angle <= Max_Up_Angle)
                {
                    cur_up_angle += Max_Up_Angle * Time.deltaTime;
                }
                transform.Translate(cur_turn_speed * Time.deltaTime, cur_up_speed * Time.deltaTime, cur_forward_speed * Time.deltaTime);
                transform.localEulerAngles = new Vector3(cur_up_angle, turn_angle, -cur_turn_angle);
                return;
        }

        #region 修改飞机速度
        // Runs for STAY, FLY and OVER, since FALLING returns first. Forward speed approaches
        // slider × 25, rising 3 and falling 2 per second and snapping within 0.1. For example,
        // slider 0.4 targets 10, and from rest the plane reaches takeoff speed 5 in about 1.7 s.
        // Afterwards speedmeter gets speed × 10 and a fuel change of -speed / 200 per second,
        // which is -0.125 at speed 25.
        if (Mathf.Abs(Cur_Max_Forward_Speed - cur_forward_speed) <= 0.1f)
        {
            cur_forward_speed = Cur_Max_Forward_Speed;
        }
        else
        {
            if (Cur_Max_Forward_Speed > cur_forward_speed)
            {
                cur_forward_speed += Time.deltaTime * 3f;
            }
            else
            {
                cur_forward_speed -= Time.deltaTime * 2f;
            }
        }
        #endregion


        #region 速度改变值
        //飞机速度
        speedmeter.Instance.UpdateSpeed((int)(cur_forward_speed * Max_turn_Speed));
        //speeedmeter的改变
        speedmeter.Instance.UpdateOil(-cur_forward_speed / oil_reduced * Time.deltaTime);

        #endregion
    }

    /// <summary>
    /// 开启下一个记分点
    /// </summary>
    public void OpenNextScorePoint()
    {

        // The counter holds the number of points still to pass, and the next one to show is child
        // childCount - counter. With 3 children, passing child 0 leaves 2 and shows child 1, and
        // passing child 1 leaves 1 and shows child 2. The third pass reaches 0, which switches to
        // OVER and wins.
        pass_score_point_count--;
        //所有记分点完成
        if (pass_score_point_count <= 0)
        {
            plane_state = PLANE_STATE.OVER;
            GameController.Instance.GameWin();
        }
        //完成单个记分点
        else
        {
            score_point_par.GetChild(score_point_par.childCount - pass_score_point_count).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 获取下一个记分点方向
    /// </summary>
    /// <returns></returns>
    public Vector2 GetNextPassDir()
    {
        // Requires score_point_par to be set and at least one point left; otherwise the child
        // index is out of range. Returns the unit direction on the ground plane, ignoring height,
        // so a point 3 along x and 4 along z gives (0.6, 0.8).
        Vector3 pos = score_point_par.GetChild(score_point_par.childCount - pass_score_point_count).position;

        float x = pos.x - transform.position.x;
        float z = pos.z - transform.position.z;
        Vector2 dir = new Vector2(x, z).normalized;
        return dir;
    }
    //当前最大前进速度
    private float Cur_Max_Forward_Speed
    {
        // The slider value scales the top speed, so 0.4 gives a target of 10.
        get
        {
            return Max_forward_Speed * speed_slider.value;
        }
    }
    //当前最大上升速度  正 俯视          反俯视
    private float Cur_Max_Up_Speed
    {
        get
        {
            // Stick y is negated here, so pushing the stick up gives a downward target.
            return Max_up_Speed * (-joystick.stickPos.y);
        }
    }
    //当前最大转弯速度
    private float Cur_Max_Turn_Speed
    {
        get { return Max_turn_Speed * joystick.stickPos.x; }
    }
    //当前上升最大角度
    private float Cur_Max_Up_Angle
    {
        get
        {
            return Max_Up_Angle * joystick.stickPos.y;
        }
    }
    //当前转弯最大角度
    private float Cur_Max_Turn_Angle
    {
        get
        {
            return Max_Turn_Angle * joystick.stickPos.x;
        }
    }
}
