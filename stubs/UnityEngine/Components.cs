// Stand-in for the Unity engine: the built-in components and assets the game's scripts use, the UI
// and its drag events, and the Android activity. Nothing here draws or plays: sound and animation
// calls are written to the log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[audio] " + gameObject.name + " plays " + clip?.name);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => Debug.Log("[audio] " + gameObject.name + " plays " + clip?.name + " once");
    }

    public class Sprite : Object
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.all.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) => Debug.Log("[animation] " + gameObject.name + " plays " + stateName);
    }

    public class Collider : Component
    {
    }

    /// <summary>A contact, made by the host when the plane touches something.</summary>
    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    public class AndroidJavaObject
    {
        /// <summary>Each call the activity got, with its arguments: "GameVideo1 3".</summary>
        public static readonly List<string> calls = new List<string>();

        /// <summary>
        /// The stand-in activity records and logs the call. It is the ad service too, so it shows
        /// nothing and grants no reward: a reward comes only as a message the Android side sends.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            string call = string.Join(" ", new object[] { methodName }.Concat(args));
            calls.Add(call);
            Debug.Log("[Android] " + call);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject();
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) =>
            className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? (T)(object)activity : default;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>Screen position of the touch.</summary>
        public Vector2 position;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
