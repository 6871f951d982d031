// Stand-in for Unity (UnityEngine, UnityEngine.SceneManagement): time, input, screen, application,
// debug log, PlayerPrefs, JsonUtility, Resources and scene loading, written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityStandIn;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage { English = 10, Russian = 30, Japanese = 22, Unknown = 42 }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static float timeScale = 1;
        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }
        internal static void LevelLoaded() { timeSinceLevelLoad = 0; }
        internal static void ResetClock() { time = 0; deltaTime = 0; timeSinceLevelLoad = 0; timeScale = 1; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, unlike Unity, which reports the actual screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public static class Input
    {
        static bool held, wasHeld, escape, escapeNext;
        static Vector3 position;
        internal static bool down => held && !wasHeld;
        internal static bool up => !held && wasHeld;
        /// <summary>Driver: the touch state for the next frames (screen point, bottom-left origin).</summary>
        public static void SetTouch(bool touching, Vector2 screenPoint) { held = touching; position = screenPoint; }
        public static void PressBack() { escapeNext = true; }
        internal static void BeginFrame() { escape = escapeNext; escapeNext = false; }
        internal static void EndFrame() { wasHeld = held; escape = false; }
        internal static void Release() { held = wasHeld = escape = escapeNext = false; }
        public static Vector3 mousePosition => position;
        public static bool GetMouseButton(int button) => button == 0 && held;
        /// <summary>
        /// Only "Fire1" is known, and any other name gives false here, unlike Unity, which throws
        /// for a button not set up in the input manager.
        /// </summary>
        public static bool GetButton(string name) => name == "Fire1" && held;
        public static bool GetButtonUp(string name) => name == "Fire1" && up;
        /// <summary>
        /// Only Escape can ever read as pressed here, while Unity reports every key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escape;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>
        /// Always English here, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string version => "1.0.0";
        public static bool isEditor => false;
        // The genuine check stays in force: this stand-in has none to offer.
        public static bool genuineCheckAvailable => false;
        public static bool genuine => false;
        public static ApplicationInstallMode installMode => ApplicationInstallMode.Unknown;
        public static int targetFrameRate;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Log(string condition, string stack, LogType type) => logMessageReceived?.Invoke(condition, stack, type);
        internal static void ResetHandlers() { logMessageReceived = null; }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void Quit() { Engine.QuitApplication(); }
    }

    public static class Debug
    {
        /// <summary>Driver: print the game's log lines to stderr.</summary>
        public static bool echo = true;
        static void Write(string prefix, object message, LogType type, string stack)
        {
            string text = message?.ToString() ?? "Null";
            if (echo) Console.Error.WriteLine(prefix + text);
            Application.Log(text, stack, type);
        }
        public static void Log(object message) => Write("", message, LogType.Log, "");
        public static void Log(object message, Object context) => Log(message);
        public static void LogError(object message) => Write("Error: ", message, LogType.Error, "");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message;
            Console.Error.WriteLine("Exception: " + text + "\n" + e.StackTrace);
            Application.Log(text, e.StackTrace ?? "", LogType.Exception);
        }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        static string path = "PlayerPrefs.json";
        static Dictionary<string, JsonNode> values;
        /// <summary>Driver: the file that keeps the prefs (read now).</summary>
        public static string Path { get => path; set { path = value; values = null; } }
        static Dictionary<string, JsonNode> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, JsonNode>();
                    if (File.Exists(path) && JsonNode.Parse(File.ReadAllText(path)) is JsonObject o)
                        foreach (var kv in o) values[kv.Key] = kv.Value?.DeepClone();
                }
                return values;
            }
        }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string def) => Values.TryGetValue(key, out JsonNode n) && n is JsonValue v && v.TryGetValue(out string s) ? s : def;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int def) => Values.TryGetValue(key, out JsonNode n) && n is JsonValue v && v.TryGetValue(out int i) ? i : def;
        /// <summary>
        /// Each set writes the file at once, unlike Unity, which holds changes in memory until Save
        /// or quitting.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = JsonValue.Create(value ?? ""); Save(); }
        public static void SetInt(string key, int value) { Values[key] = JsonValue.Create(value); Save(); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void Save()
        {
            var o = new JsonObject();
            foreach (var kv in Values) o[kv.Key] = kv.Value?.DeepClone();
            File.WriteAllText(path, o.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null ? "" : Serialization.ToNode(obj, 0).ToJsonString(new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        public static object FromJson(string json, Type type)
        {
            JsonNode node;
            try { node = JsonNode.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            if (!(node is JsonObject)) throw new ArgumentException("JSON must represent an object type.");
            object o = Activator.CreateInstance(type);
            Serialization.Fill(o, (JsonObject)node);
            return o;
        }
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static string Folder => System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        static TextAsset Asset(string file) => new TextAsset { name = System.IO.Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
        /// <summary>
        /// Every file loads as a TextAsset read from a Resources folder beside the program, unlike
        /// Unity, which loads built assets of their own type.
        /// </summary>
        public static Object Load(string path)
        {
            string dir = System.IO.Path.Combine(Folder, System.IO.Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f) == System.IO.Path.GetFileName(path)) : null;
            return file == null ? null : Asset(file);
        }
        public static Object[] LoadAll(string path, Type type)
        {
            string dir = System.IO.Path.Combine(Folder, path);
            // The type argument is ignored and every file becomes a TextAsset, unlike Unity, which
            // returns only assets of the given type.
            return Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(Asset).ToArray() : new Object[0];
        }
    }

    public static class QualitySettings
    {
        public static string[] names => new[] { "Low", "Medium", "High" };
        /// <summary>
        /// Does nothing here, unlike Unity, which switches the quality level.
        /// </summary>
        public static void SetQualityLevel(int index) { }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = Color.gray;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int active = -1, pending = -1;
        static AsyncOperation asyncLoad;
        /// <summary>Driver: runs when a scene is about to be built, after the old one is gone.</summary>
        public static Action BeforeLoad;
        /// <summary>Driver: registers the builder of the scene with the next build index.</summary>
        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }
        public static Scene GetActiveScene() => active < 0 ? new Scene { name = "", buildIndex = -1 } : new Scene { name = scenes[active].name, buildIndex = active };
        public static void LoadScene(int index) { pending = index; }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            // An unknown name gives index -1, so the operation is later marked done with no scene
            // loaded, unlike Unity, which logs an error and returns null.
            asyncLoad = new AsyncOperation { index = scenes.FindIndex(s => s.name == name) };
            return asyncLoad;
        }
        internal static void ResetState() { active = -1; pending = -1; asyncLoad = null; }
        internal static void LoadPending()
        {
            if (pending < 0 && asyncLoad != null && asyncLoad.allowSceneActivation) { pending = asyncLoad.index; asyncLoad.isDone = true; asyncLoad = null; }
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            asyncLoad = null;
            Engine.Unload();
            BeforeLoad?.Invoke();
            active = index;
            Time.LevelLoaded();
            Engine.BuildScene(scenes[index].build);
        }
    }

}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int index;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }
}
