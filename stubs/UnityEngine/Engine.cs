// Stand-in for the Unity engine: the frame loop, time, the log, the platform, PlayerPrefs, Resources
// and scene loading. Engine is what the player (the host) calls to run the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the host drives: frames, and a fresh start.</summary>
    public static class Engine
    {
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes =
            new List<(MonoBehaviour, string, float)>();

        /// <summary>
        /// One frame: a scene asked for loads, then every script not yet started runs Start, then
        /// Update, the Invokes that are due, and LateUpdate, on enabled scripts of active objects.
        /// </summary>
        public static void Frame(float seconds)
        {
            SceneManager.LoadPending();
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> scripts = Object.FindObjectsOfType<MonoBehaviour>().ToList();
            scripts.Where(b => !b.awoken).ToList().ForEach(Awake);
            foreach (MonoBehaviour b in scripts.Where(b => !b.started && Runs(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            scripts.ForEach(b => { if (Runs(b)) Call(b, "Update"); });
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (due.target)
                {
                    Call(due.target, due.method);
                }
            }
            scripts.ForEach(b => { if (Runs(b)) Call(b, "LateUpdate"); });
        }

        /// <summary>Takes out every object and all engine state, as a restart of the game does.</summary>
        public static void Reset()
        {
            GameObject.all.ToList().ForEach(go => go.DestroyTree());
            invokes.Clear();
            SceneManager.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
            PlayerPrefs.values = null;
            AndroidJavaObject.calls.Clear();
        }

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
        }

        /// <summary>
        /// Calls the named method, whatever its access, with the value when it takes one. An exception
        /// is logged and the game goes on, as Unity does. False when the script has no such method.
        /// </summary>
        internal static bool Call(MonoBehaviour b, string method, object value = null)
        {
            MethodInfo m = null;
            for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
            }
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                m.Invoke(b, ps.Length == 0 ? null : new[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call " + method + " of " + b.GetType().Name + ": " + e.Message);
            }
            return true;
        }
    }

    public static class Time
    {
        /// <summary>The frame's time times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>The log is standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        Android = 11
    }

    public static class Application
    {
        /// <summary>This stand-in is the Android player.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
    }

    /// <summary>
    /// Kept in a file, written at each change, so that they survive a restart. The file is
    /// $PLAYERPREFS_FILE, or PlayerPrefs.txt beside the program.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] kv = line.Split('\t', 2);
                            values[kv[0]] = kv[1];
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static void SetString(string key, string value) => Set(key, "s" + value);
        public static void SetInt(string key, int value) => Set(key, "i" + value);

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
    }

    /// <summary>Loads from the Resources folder beside the program.</summary>
    public static class Resources
    {
        /// <summary>An asset of that path whatever its file ending, or null when the game ships none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            T asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }

    public class AsyncOperation
    {
        /// <summary>The scene loads at the next frame once this is true.</summary>
        public bool allowSceneActivation = true;

        internal int scene;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// The build list is filled by the host with AddScene. A scene asked for is built at the next
    /// frame, after every object not kept with DontDestroyOnLoad is taken out.
    /// </summary>
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        static Scene active;
        static int pending = -1;
        static AsyncOperation loading;

        public static void AddScene(string name, Action build) => buildList.Add((name, build));

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Count)
            {
                Debug.LogError("Scene " + sceneBuildIndex + " is not in the build list");
                return;
            }
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName) => LoadScene(buildList.FindIndex(s => s.name == sceneName));

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            loading = new AsyncOperation { scene = buildList.FindIndex(s => s.name == sceneName) };
            return loading;
        }

        internal static void LoadPending()
        {
            if (loading != null && loading.allowSceneActivation)
            {
                LoadScene(loading.scene);
                loading = null;
            }
            if (pending < 0)
            {
                return;
            }
            int index = pending;
            pending = -1;
            GameObject.all.Where(go => go.transform.parent == null && !go.persistent).ToList().ForEach(go => go.DestroyTree());
            active = new Scene { name = buildList[index].name };
            buildList[index].build();
        }

        internal static void Clear()
        {
            buildList.Clear();
            active = new Scene();
            pending = -1;
            loading = null;
        }
    }
}
