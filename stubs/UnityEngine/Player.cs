// Stand-in for the Unity player's services: Time (a fixed step of 1 / targetFrameRate, scaled by
// timeScale; no wall clock), Input (keys and touches that the host presses for one frame), Debug
// (a line on standard output), PlayerPrefs (a file under persistentDataPath), Application,
// Resources (text from Resources/ beside the assemblies, prefabs from the host's asset table,
// blank placeholders for art), Screen, SleepTimeout and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// unscaledDeltaTime is the fixed step 1/targetFrameRate (1/60 when unset) in this stub,
        /// unlike Unity, which measures the real time between frames.
        /// </summary>
        public static float unscaledDeltaTime { get { return frameStep; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static float frameStep { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
        internal static void Advance()
        {
            frameCount++;
            deltaTime = frameStep * timeScale;
            time += deltaTime;
            unscaledTime += frameStep;
        }
        internal static void Reset() { time = 0; deltaTime = 0; unscaledTime = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum KeyCode { Escape = 27, A = 97, T = 116 }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouseDown;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Only the left button (0) can read as down in this stub; Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { keys.Add(key); }
        /// <summary>The host touches the screen at a point for the next frame.</summary>
        public static void Touch(Vector3 screenPoint) { mousePosition = screenPoint; mouseDown = true; }
        internal static void EndFrame() { keys.Clear(); mouseDown = false; }
        internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; multiTouchEnabled = true; }
    }

    public static class Debug
    {
        /// <summary>Every line logged since the start, for the host's tests.</summary>
        public static readonly List<string> Lines = new List<string>();
        static void Write(string line) { lock (Lines) Lines.Add(line); Console.Out.WriteLine(line); }
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception e) { Write("Exception: " + e); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>The folder named by PERSISTENT_DATA_PATH, else ~/.config/unity3d/Game.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>Every address the game asked to open, most recent last (no browser here).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)))
                            prefs[kv.Key] = kv.Value is long l ? (object)(int)l : kv.Value;
                }
                return prefs;
            }
        }
        internal static void Reload() { prefs = null; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static void DeleteAll() { Prefs.Clear(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs)); }
    }

    public static class Resources
    {
        /// <summary>The host's asset table: a path's prefab or asset, or null.</summary>
        public static Func<string, Type, Object> AssetTable;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue(type.Name + ":" + path, out Object o) && o) return o;
            if (type == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                    if (File.Exists(Path.Combine(dir, path + ext)))
                        o = new TextAsset(File.ReadAllText(Path.Combine(dir, path + ext))) { name = Path.GetFileName(path) };
            }
            else o = AssetTable?.Invoke(path, type);
            // Where Unity's Resources.Load gives null for a path with no asset, this stub gives a
            // blank asset named after the path, where one can be made, for any type that is not
            // text, a GameObject or a Component.
            if (o == null && type != typeof(TextAsset) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
                o = SceneData.BlankAsset(type, Path.GetFileName(path));
            if (o != null) loaded[type.Name + ":" + path] = o;
            return o;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 x 720 in this stub, unlike Unity, which reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "host-" + Environment.MachineName.GetHashCode().ToString("x8"); } }
        public static string deviceName { get { return Environment.MachineName; } }
    }
}
