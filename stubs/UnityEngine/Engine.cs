// Stand-in for the Unity engine (host program), not the engine: Time, Input, Application, scenes, Resources, PlayerPrefs, Debug, Random.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float unscaledDeltaTime { get; internal set; } = 0.02f;
    }

    public enum KeyCode { Escape = 27, P = 112 }

    /// <summary>A key or button the host pressed is down and up during the next frame.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Host.keys.Contains(key);
        public static bool GetMouseButtonUp(int button) => Host.mouseUp.Contains(button);
    }

    public static class Screen
    {
        /// <summary>
        /// This stub always reports a fixed 1136 by 640, whereas Unity reports the size of the
        /// actual screen or window.
        /// </summary>
        public static int width => 1136;
        public static int height => 640;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>During a frame the scene loads at its end (as Unity); otherwise at once.</summary>
        public static void LoadLevel(string name)
        {
            if (Host.inFrame) Host.pendingScene = name;
            else Host.LoadScene(name);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    /// <summary>Reaches 0.9 at the end of the next frame; the scene loads at the end of a frame once activation is allowed.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>A registered asset, or a TextAsset read from Host.ResourcesFolder/path.txt|.xml.</summary>
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Host.assets.TryGetValue(path, out Object o))
                return o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance) ? g.GetComponent(systemTypeInstance)
                    : systemTypeInstance.IsInstanceOfType(o) ? o : null;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in new[] { ".txt", ".xml" })
            {
                string file = Path.Combine(Host.ResourcesFolder, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    /// <summary>Kept in memory; Host.Reset clears them.</summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>(StringComparer.Ordinal);

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();

        /// <summary>For the host: every pref by key.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All() => prefs;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log(message?.ToString());
    }

    /// <summary>Host.Seed makes it repeatable.</summary>
    public static class Random
    {
        internal static System.Random rng = new System.Random();

        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// Unlike Unity, whose float Range can return max itself, this stub uses
        /// System.Random.NextDouble, which stays below 1, so max is never returned.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static float value => (float)rng.NextDouble();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Host.loads.Add(op);
            return op;
        }
    }
}
