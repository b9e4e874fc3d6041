// Stand-in for the Unity engine's Time, Input, Screen, Application, Debug and PlayerPrefs. Input
// and the screen size are set by the host; Debug.Log writes to standard output; PlayerPrefs are
// kept in memory, and the host may read and write them to a file between launches.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void Advance(float dt)
        {
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode { None, Escape, A, D, LeftArrow, RightArrow }

    public static class Input
    {
        static HashSet<KeyCode> g_setHeld = new HashSet<KeyCode>();
        static HashSet<KeyCode> g_setDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> g_setUp = new HashSet<KeyCode>();

        /// <summary>The phone's tilt, set by the host.</summary>
        public static Vector3 acceleration;

        public static Gyroscope gyro = new Gyroscope();

        /// <summary>Host: a key goes down (true) or up (false) before the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && g_setHeld.Add(key)) g_setDown.Add(key);
            if (!down && g_setHeld.Remove(key)) g_setUp.Add(key);
        }

        public static bool GetKeyDown(KeyCode key) { return g_setDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return g_setUp.Contains(key); }

        internal static void EndFrame() { g_setDown.Clear(); g_setUp.Clear(); }

        internal static void Reset()
        {
            g_setHeld.Clear(); EndFrame();
            acceleration = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>The screen size in pixels, set by the host (a portrait phone by default).</summary>
        public static int width = 480;
        public static int height = 800;
    }

    public enum RuntimePlatform { Android, WindowsEditor }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static void Quit() { Debug.Log("[engine] Quit"); Engine.Quitted = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>The saved values, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> g_dictValues = new Dictionary<string, object>();

        public static bool HasKey(string key) { return g_dictValues.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def) { object v; return g_dictValues.TryGetValue(key, out v) && v is int ? (int)v : def; }
        public static void SetInt(string key, int value) { g_dictValues[key] = value; }
        public static string GetString(string key, string def) { object v; return g_dictValues.TryGetValue(key, out v) && v is string ? (string)v : def; }
        public static void SetString(string key, string value) { g_dictValues[key] = value; }
        public static void DeleteAll() { g_dictValues.Clear(); }

        // The host's interface: the phone keeps the saved values from one launch to the next, so
        // the host reads them from a file before a launch and writes them back after it, a value a
        // line as "key<TAB>value" with "i:" or "s:" before an int or a string.
        public static void LoadFile(string path)
        {
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] kv = line.Split('\t');
                if (kv[1].StartsWith("i:")) g_dictValues[kv[0]] = int.Parse(kv[1].Substring(2));
                else g_dictValues[kv[0]] = kv[1].Substring(2);
            }
        }

        public static void SaveFile(string path)
        {
            var lines = new List<string>();
            foreach (var kv in g_dictValues) lines.Add(kv.Key + "\t" + (kv.Value is int ? "i:" : "s:") + kv.Value);
            File.WriteAllLines(path, lines);
        }
    }
}
