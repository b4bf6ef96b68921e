// Stand-in for the Unity engine's platform services (not the engine): only what the project's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t;
        public static float time => (float)t;
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception e) => Emit(e.GetType().Name + ": " + e.Message, ScriptFrames(e.StackTrace), LogType.Exception);

        static void Write(object message, LogType type) => Emit(message?.ToString() ?? "Null", type == LogType.Log ? "" : Environment.StackTrace, type);

        // The stand-in's own frames (reflection, frame loop) are cut off.
        static string ScriptFrames(string stack) => string.Join("\n", (stack ?? "").Split('\n').TakeWhile(l =>
            !l.Contains("InvokeStub_") && !l.Contains("System.Reflection.") && !l.Contains("UnityEngine.World.") && !l.Contains("UnityEngine.Coroutine.")));

        static void Emit(string condition, string stack, LogType type)
        {
            Console.Out.WriteLine(type == LogType.Exception ? condition + "\n" + stack : condition);
            try { Application.RaiseLog(condition, stack, type); }
            catch (Exception e) { Console.Error.WriteLine("log handler failed: " + e.Message); }
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string c, string s, LogType t) => logMessageReceived?.Invoke(c, s, t);

        static string dataPath = Path.Combine(Path.GetTempPath(), "engine-standin-data");
        // The folder is created on read, as the engine guarantees it exists.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            // Unity has no setter here.
            set => dataPath = value;
        }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static bool quitRequested;
        /// <summary>
        /// Only a flag is set and the program keeps running, unlike Unity, where the player exits.
        /// </summary>
        public static void Quit() => quitRequested = true;

        internal static void ResetState()
        {
            quitRequested = false;
            logMessageReceived = null;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Unlike Unity's read-only values, these are settable and never change on their own.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public int fingerId;
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static bool held, down;
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Only button 0 is tracked, so any other button always reads false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKey(KeyCode key) => keys.Contains(key);

        // A press sets the down flag for the next frame only.
        public static void SetMouseButton(bool isHeld) { if (isHeld && !held) down = true; held = isHeld; }
        // One frame only.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) keys.Add(key); else keys.Remove(key); }
        public static void SetTouches(params Touch[] current) => touches = current ?? new Touch[0];

        internal static void EndFrame() { down = false; axes.Clear(); }

        internal static void ResetState()
        {
            EndFrame();
            held = false;
            keys.Clear();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> cache;
        static string cachePath;

        static Dictionary<string, string> Prefs
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
                if (cache == null || cachePath != path)
                {
                    cachePath = path;
                    cache = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return cache;
            }
        }

        /// <summary>
        /// Every set writes the whole JSON file at once, whereas Unity writes to disk only on Save
        /// or quit.
        /// </summary>
        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void Save() => File.WriteAllText(Path.Combine(Application.persistentDataPath, "playerprefs.txt"), JsonSerializer.Serialize(Prefs));

        internal static void Drop() { cache = null; cachePath = null; }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        // Reads Resources/<path>.txt beside the program; only TextAsset is supported.
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// This stub has no members, unlike Unity's scene manager.
    /// </summary>
    public static class SceneManager { }
}
