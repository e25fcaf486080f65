// The host's part, as Unity's player does it on the device: starts scene 0, passes a person's touches
// (buttons, the joystick, the speed slider) and the physics contacts to the scripts, delivers the
// Android side's messages, and runs the frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Player
{
    /// <summary>
    /// Every frame the host runs advances the engine by this much, so Wait turns seconds into a
    /// count of frames of this length.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public const string Help = "commands: click Script.Method [arg ...] | drag x y | release | throttle v | wait s"
        + " | enter LAYER | hit LAYER | send Object Method [arg] | look\n";

    /// <summary>
    /// True between a drag and the next release. Only the first drag command of a touch calls
    /// OnBeginDrag, and Boot and release set it back so that the next drag begins a new touch.
    /// </summary>
    static bool dragging;

    /// <summary>Starts the game from scene 0, as the device does; the splash opens Main.</summary>
    public static void Boot()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        // LoadScene only marks scene 0 as pending. This frame builds it and runs its scripts, and
        // a scene they ask for is built at the start of the next frame.
        Engine.Frame(FrameTime);
        Engine.Frame(FrameTime);
        dragging = false;
    }

    /// <summary>Runs one command; a touch, a contact or a message takes one frame. Returns what to show.</summary>
    public static string Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return "";
        }
        try
        {
            // Each action returns null once it is done, which earns one frame below, or returns a
            // message to show with no frame. Look and wait return an empty string, so they add no
            // frame of their own.
            string shown = w[0] switch
            {
                "look" => Look(),
                "wait" => Wait(float.Parse(w[1], CultureInfo.InvariantCulture)),
                "click" => Click(w[1].Split('.'), w.Skip(2).ToArray()),
                "drag" => Drag(new Vector2(Number(w[1]), Number(w[2]))),
                "release" => Find<JoyStick>(js => { js.OnEndDrag(new PointerEventData()); dragging = false; }),
                "throttle" => Find<Slider>(slider => slider.value = Number(w[1])),
                "enter" => Contact(int.Parse(w[1]), true),
                "hit" => Contact(int.Parse(w[1]), false),
                "send" => Send(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null),
                _ => "unknown command " + w[0] + "; " + Help,
            };
            if (shown == null)
            {
                Engine.Frame(FrameTime);
            }
            return shown ?? "";
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is OverflowException)
        {
            return "can't read \"" + line + "\"; " + Help;
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static string Wait(float seconds)
    {
        // The frame count is seconds over FrameTime, rounded: wait 0.5 runs 30 frames, wait 0.01
        // (0.6 of a frame) runs one, and a negative time runs none.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Engine.Frame(FrameTime);
        }
        return "";
    }

    /// <summary>A button's OnClick: the public method of the script shown in this scene.</summary>
    static string Click(string[] target, string[] args)
    {
        MonoBehaviour script = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == target[0]);
        if (script == null)
        {
            return "no script " + target[0] + " in scene " + SceneManager.GetActiveScene().name + "\n";
        }
        // The script is the first one found with that class name, and the method is the first
        // public one with that name and argument count.
        MethodInfo method = script.GetType().GetMethods()
            .FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            return target[0] + " has no method " + target[1] + " taking " + args.Length + " argument(s)\n";
        }
        // A GameObject parameter is looked up by name among all objects, inactive ones too, and is
        // null when no object has that name. Any other argument is converted with the invariant
        // culture, so 1.5 reads as a float, and a bad value throws FormatException into Run's
        // handler.
        object[] values = method.GetParameters().Select((p, i) => p.ParameterType == typeof(GameObject)
            ? Object.FindObjectsOfType<GameObject>(true).FirstOrDefault(go => go.name == args[i])
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        try
        {
            method.Invoke(script, values);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
        return null;
    }

    /// <summary>The knob dragged to x, y (each -1 to 1 of the joystick's radius) from its centre.</summary>
    static string Drag(Vector2 to) => Find<JoyStick>(js =>
    {
        // The touch lands at the bg centre plus to times half the bg width. With bg at (150, 150)
        // and 200 wide, drag 1 0 touches (250, 150) and drag 0.5 -0.5 touches (200, 100).
        PointerEventData touch = new PointerEventData { position = js.bg.position + (Vector3)to * (js.bg.rect.width / 2f) };
        if (!dragging)
        {
            js.OnBeginDrag(touch);
        }
        js.OnDrag(touch);
        dragging = true;
    });

    /// <summary>
    /// Runs the action on the first object of type T and returns null, so that Run gives it a
    /// frame. When the scene has no such object, it returns a message and no frame runs.
    /// </summary>
    static string Find<T>(Action<T> act) where T : Object
    {
        T found = Object.FindObjectOfType<T>();
        if (found == null)
        {
            return "no " + typeof(T).Name + " in scene " + SceneManager.GetActiveScene().name + "\n";
        }
        act(found);
        return null;
    }

    /// <summary>The plane's trigger meets, or its body touches, the first shown object on that layer.</summary>
    static string Contact(int layer, bool trigger)
    {
        // The first object that has a Collider on that layer. Scenes puts ground on 8, the
        // mountain on 10 and checkpoints on 11.
        GameObject other = Object.FindObjectsOfType<Collider>().Select(c => c.gameObject).FirstOrDefault(go => go.layer == layer);
        if (other == null)
        {
            return "nothing on layer " + layer + " is shown\n";
        }
        // A trigger contact hands OnTriggerEnter the other object's Collider, and a body contact
        // hands OnCollisionEnter a new Collision around it. SendMessage delivers either one to the
        // scripts on the Plane's object.
        return Find<Plane>(plane => plane.gameObject.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter",
            trigger ? other.GetComponent<Collider>() : new Collision(other)));
    }

    /// <summary>The Android side's UnitySendMessage.</summary>
    static string Send(string name, string method, string arg)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            return "no object " + name + " is shown\n";
        }
        target.SendMessage(method, arg);
        return null;
    }

    static string Look()
    {
        StringBuilder screen = new StringBuilder("scene " + SceneManager.GetActiveScene().name
            + (Time.timeScale == 0f ? " (paused)" : "") + "\n");
        foreach (GameObject root in Object.FindObjectsOfType<GameObject>().Where(go => go.transform.parent == null))
        {
            Describe(root.transform, 1, screen);
        }
        return screen.ToString();
    }

    /// <summary>One line for each shown object: its text, sprite, fill, slider value, layer or plane state.</summary>
    static void Describe(Transform t, int depth, StringBuilder screen)
    {
        // An inactive object is left out together with everything under it, even children that are
        // themselves active.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        screen.Append(new string(' ', 2 * depth) + t.gameObject.name);
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Slider slider = t.GetComponent<Slider>();
        Plane plane = t.GetComponent<Plane>();
        screen.Append(text ? " \"" + text.text + "\"" : "");
        screen.Append(image && image.sprite ? " [" + image.sprite.name + "]" : "");
        screen.Append(image && image.fillAmount != 1f ? " fill " + image.fillAmount.ToString("F2") : "");
        screen.Append(slider ? " value " + slider.value.ToString("F2") : "");
        screen.Append(t.gameObject.layer != 0 ? " layer " + t.gameObject.layer + " at " + t.position : "");
        screen.Append(plane ? " " + plane.plane_state + " at " + t.position + (plane.enabled ? "" : " (stopped)") : "");
        screen.Append('\n');
        for (int i = 0; i < t.childCount; i++)
        {
            Describe(t.GetChild(i), depth + 1, screen);
        }
    }
}
