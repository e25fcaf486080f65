// The build list. Engine scenes are not shipped as files: each scene's objects are built here, with
// only the objects and fields its scripts use, set as the scene sets them.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Plane models, the same under AirPlanePar and under the Plane.</summary>
    const int Models = 3;

    /// <summary>Checkpoints of levels 3 to 10, as many as each level's task names.</summary>
    static readonly int[] Points = { 1, 3, 1, 3, 2, 5, 8, 10 };

    /// <summary>
    /// The order of these calls sets the build indices, from Splash at 0 to Freedom at 5. Boot
    /// loads index 0, so Splash has to stay first, and loads by name look the names up here.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene("Splash", Splash);
        SceneManager.AddScene("Main", MainMenu);
        SceneManager.AddScene("SelectAirPlane", PlaneChoice);
        SceneManager.AddScene("SelectLv", LevelChoice);
        SceneManager.AddScene("Game", () => Flight(false));
        SceneManager.AddScene("Freedom", () => Flight(true));
    }

    static void Splash()
    {
        Add<Splash>("Splash");
        Add<GameController>("GameController");
        Add<ADManager>("ADManager");
    }

    static void MainMenu()
    {
        Sounds();
        Main main = Add<Main>("Main");
        // The sound icon group stands at the root here. Btn_KeFu below is built inactive and is
        // given to no field.
        main.sound = SoundIcons(null);
        main.moreGameButton = Obj("Btn_MoreGame", null, false);
        Obj("Btn_KeFu", null, false);
    }

    static void PlaneChoice()
    {
        Sounds();
        SelectAirPlane choice = Add<SelectAirPlane>("SelectAirPlane");
        // AddModels returns the parent it filled, so the AirPlanePar object is built, filled with
        // its three hidden models and assigned in one step.
        choice.AirPlanePar = AddModels(Obj("AirPlanePar").transform);
        choice.Btn_Left_Go = Obj("Btn_Left");
        choice.Btn_Right_Go = Obj("Btn_Right");
        choice.Spr_choose = Art("choose");
        choice.Spr_choosing = Art("choosing");
        choice.Spr_lock = Art("lock");
        choice.Img_Choose = Add<Image>("Img_Choose");
        choice.Pan_Mode = Obj("Pan_Mode", null, false);
    }

    static void LevelChoice()
    {
        Sounds();
        SelectLv choice = Add<SelectLv>("SelectLv");
        choice.pan_selectLv = Obj("pan_selectLv").transform;
        Sprite locked = Art("lv_locked");
        // Ten level buttons, Lv_1 to Lv_10, all start with the locked sprite, and the back button
        // follows them under the same panel.
        for (int i = 1; i <= 10; i++)
        {
            Add<Image>("Lv_" + i, choice.pan_selectLv).sprite = locked;
        }
        Add<Image>("Btn_BackHome", choice.pan_selectLv);
        choice.Img_lock = Art("lv_unlocked");
    }

    /// <summary>
    /// Game and Freedom, where the debug marker (test) also stands. The Plane comes first, so its Start
    /// runs before the UI's.
    /// </summary>
    static void Flight(bool free)
    {
        Sounds();
        GameObject plane = Obj("Plane");
        AddModels(plane.transform);
        // The engine sound is set and started while the scene is built, before any script runs.
        // When Resources holds no planelong file, the clip is null and the log names no clip.
        AudioSource engine = plane.AddComponent<AudioSource>();
        plane.AddComponent<HitCollision>();
        Plane flight = plane.AddComponent<Plane>();
        flight.plane = plane.transform;
        flight.planesound = Resources.Load<AudioClip>("AudioClips/planelong");
        engine.clip = flight.planesound;
        engine.Play();

        JoyStick stick = Add<JoyStick>("JoyStick");
        // Player.Drag places its touches from this bg's position and width, so these numbers fix
        // where drag -1 to 1 lands.
        stick.bg = Rect("bg", stick.transform);
        stick.bg.sizeDelta = new Vector2(200f, 200f);
        stick.bg.position = new Vector3(150f, 150f, 0f);
        stick.content = Obj("knob", stick.bg).transform;
        flight.joystick = stick;
        flight.speed_slider = Add<Slider>("speed_slider");

        flight.AddScore = Obj("AddScore").transform;
        // Levels 3 to 10 each get an inactive Level_N under AddScore holding Points[N - 3]
        // checkpoints, for example 5 for level 8.
        for (int lv = 3; lv <= 10; lv++)
        {
            Transform level = Obj("Level_" + lv, flight.AddScore, false).transform;
            for (int i = 0; i < Points[lv - 3]; i++)
            {
                // Only the first checkpoint of a level starts active. The points alternate between
                // x 40 and x -40 at height 30, each 150 further in z: point_2 is at (-40, 30, 300)
                // and point_3 at (40, 30, 450).
                Solid("point_" + (i + 1), 11, level, i == 0, new Vector3(i % 2 == 0 ? 40f : -40f, 30f, 150f * (i + 1)));
            }
        }

        speedmeter meter = Add<speedmeter>("speedmeter");
        meter.oil_spr = Add<Image>("oil", meter.transform);
        meter.tex_speed = Label("speed", meter.transform, "000");
        meter.red_oil_go = Obj("red_oil", meter.transform, false);

        GameTime time = Add<GameTime>("GameTime");
        time.tex_time = Label("time", Label("time_label", time.transform, "倒计时").transform, "");
        time.tex_lv = Label("lv", time.transform, "");
        time.tex_mission = Label("mission", time.transform, "");

        Add<height>("height").height_arrows = Rect("height_arrows", null);

        sign_pointer sign = Add<sign_pointer>("sign_pointer");
        sign.Img_sign_pointer = Rect("pointer", sign.transform);
        sign.waring = Obj("waring", sign.transform, false);

        UIManager ui = Add<UIManager>("UIManager");
        // The pause and game-over panels start hidden, and Btn_Next lives under the game-over
        // panel, which carries an Animator.
        ui.Pause_panel = Add<PausePanel>("Pause_panel", ui.transform, false).gameObject;
        ui.tex_lv = Label("lv", ui.transform, "");
        ui.tex_mssion = Label("mission", ui.transform, "");
        ui.sound = SoundIcons(ui.transform);
        ui.Spr_Win = Art("win");
        ui.Spr_Lose = Art("lose");
        ui.Panel_GameOver = Add<Image>("Panel_GameOver", ui.transform, false).gameObject;
        ui.Panel_GameOver.AddComponent<Animator>();
        ui.Btn_Next_GO = Obj("Btn_Next", ui.Panel_GameOver.transform);

        GameObject camera = Obj("Main Camera");
        // Camera.main looks for this tag, and it also requires the object to be active.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<SmoothFollowCSharp>().all_target = new[] { plane.transform };

        // Ground on layer 8 and the mountain on layer 10 are what the hit and enter commands
        // reach.
        Solid("ground", 8, null, true, Vector3.zero);
        Solid("mountain", 10, null, true, new Vector3(0f, 40f, 400f));

        // Only Freedom gets the test marker, which is tied to the plane and to its own child C.
        if (free)
        {
            test marker = Add<test>("test");
            marker.A = plane.transform;
            marker.C = Obj("C", marker.transform).transform;
        }
    }

    static void Sounds()
    {
        SoundManager sound = Add<SoundManager>("SoundManager");
        // MusicPlayer starts inactive, while SoundPlayer is active.
        sound.MusicPlayer = Add<AudioSource>("MusicPlayer", sound.transform, false);
        sound.SoundPlayer = Add<AudioSource>("SoundPlayer", sound.transform);
    }

    /// <summary>Child 0 the sound-on icon, child 1 the sound-off icon.</summary>
    static Transform SoundIcons(Transform parent)
    {
        // The on icon starts active and the off icon inactive.
        Transform sound = Obj("sound", parent).transform;
        Obj("on", sound);
        Obj("off", sound, false);
        return sound;
    }

    static Transform AddModels(Transform parent)
    {
        for (int i = 0; i < Models; i++)
        {
            Obj("model_" + i, parent, false);
        }
        return parent;
    }

    /// <summary>
    /// Rect passes typeof(RectTransform) through components and then reads transform as a
    /// RectTransform.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        Obj(name, parent, active).AddComponent<T>();

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static RectTransform Rect(string name, Transform parent) =>
        (RectTransform)Obj(name, parent, true, typeof(RectTransform)).transform;

    /// <summary>
    /// Layer, a Collider and a position are the three things Player.Contact and Look use to find
    /// and show a solid.
    /// </summary>
    static void Solid(string name, int layer, Transform parent, bool active, Vector3 at)
    {
        GameObject go = Obj(name, parent, active);
        go.layer = layer;
        go.AddComponent<Collider>();
        go.transform.position = at;
    }

    /// <summary>
    /// A sprite with nothing but a name, which Look prints in brackets.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
}
