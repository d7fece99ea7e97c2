// Stand-in for the Unity engine's services: time, input, logging, application, screen, PlayerPrefs,
// resources and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameStep = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Fixed at a sixtieth of a second times timeScale in this stub, unlike Unity, where it
        /// measures the real time the last frame took.
        /// </summary>
        public static float deltaTime => frameStep * timeScale;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static KeyCode keyDown;
        /// <summary>
        /// Only one key can count as pressed here, since the stub keeps a single key; Unity tracks
        /// every key separately.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && keyDown == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Application
    {
        // A device build: ads show, level locks come from PlayerPrefs, editor options stay off.
        public static bool isEditor => false;
        /// <summary>
        /// Only prints the address in this stub, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("url: " + url);

        public static void Quit()
        {
            foreach (var g in EngineLoop.AllObjects().ToList())
                foreach (var mb in g.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList())
                    EngineLoop.Call(mb, "OnApplicationQuit");
            EngineLoop.HasQuit = true;
            Console.WriteLine("application: quit");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 here, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class SystemInfo
    {
        // Like other engine calls, it may only be made on the main thread.
        public static string deviceUniqueIdentifier => !EngineLoop.OnMainThread
            ? throw new InvalidOperationException("deviceUniqueIdentifier can only be called from the main thread")
            : Environment.MachineName.Aggregate(17L, (h, c) => (h * 31 + c) % 0xFFFFFFFFL).ToString("x8");
    }

    // Kept in a file (one "key<TAB>i|s<TAB>value" line each), written on each change.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        static string _path;

        public static void Open(string path)
        {
            _path = path;
            _values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split(new[] { '\t' }, 2);
                if (parts.Length == 2) _values[parts[0]] = parts[1];
            }
        }

        static void Save()
        {
            if (_path != null) File.WriteAllLines(_path, _values.Select(v => v.Key + "\t" + v.Value));
        }

        public static bool HasKey(string key) => _values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) =>
            _values.TryGetValue(key, out var v) && v.StartsWith("i\t") && int.TryParse(v.Substring(2), out var i) ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            _values.TryGetValue(key, out var v) && v.StartsWith("s\t") ? v.Substring(2) : defaultValue;

        public static void SetInt(string key, int value) { _values[key] = "i\t" + value; Save(); }
        public static void SetString(string key, string value) { _values[key] = "s\t" + value; Save(); }
        public static void DeleteKey(string key) { _values.Remove(key); Save(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> _registered = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) => _registered[path] = asset;
        public static Object Load(string path) => _registered.TryGetValue(path, out var o) && o ? o : null;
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
        internal System.Collections.IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int? pending;

        // The start program registers the code that builds each scene.
        public static void Register(int buildIndex, Action build) => scenes[buildIndex] = build;

        // Loads at the end of the frame, as the engine does.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}
