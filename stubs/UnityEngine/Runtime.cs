// Stand-in for Unity's runtime services: Time, the Input device (the host sets buttons, keys and axes by
// name), PlayerPrefs (an in-memory table), Random (seedable), Application, Cursor, the quality and render
// settings, SceneManager, and the AOT attribute. Values are kept so that the host and tests can read them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        internal static float unscaledTime { get; private set; }
        internal static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }

        internal static void Reset() { deltaTime = time = unscaledTime = 0; frameCount = 0; }
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> heldBefore = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The host presses (true) or releases (false) a button or key by name.</summary>
        public static void Set(string name, bool pressed)
        {
            if (pressed) held.Add(name); else held.Remove(name);
        }

        /// <summary>The host moves an axis by name.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void NewFrame()
        {
            down = new HashSet<string>(held.Where(b => !heldBefore.Contains(b)));
            heldBefore = new HashSet<string>(held);
        }

        internal static void Reset() { held.Clear(); heldBefore.Clear(); down.Clear(); axes.Clear(); }

        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetKeyDown(string name) => down.Contains(name);
        /// <summary>
        /// An axis the host never set reads 0 here, where Unity throws for a name missing from its
        /// input settings, and set values come back unsmoothed, where Unity eases keyboard axes
        /// over frames.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static bool anyKey => held.Count > 0;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> table = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => table.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => table[key] = value;
        public static string GetString(string key, string defaultValue = "") => table.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => table[key] = value;
        public static bool HasKey(string key) => table.ContainsKey(key);
        public static void DeleteAll() => table.Clear();
    }

    public static class Random
    {
        /// <summary>
        /// Starts from the fixed seed 0, so every run gives the same sequence until InitState is
        /// called, whereas Unity seeds its generator differently on each run.
        /// </summary>
        static System.Random generator = new System.Random(0);
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        public static float Range(float min, float max) => min + value * (max - min);
        static float value => generator.Next(0, 1 << 24) / (float)((1 << 24) - 1);

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, 2 * Mathf.PI), r = Mathf.Sqrt(1 - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Quaternion rotation => Quaternion.AngleAxis(Range(0f, 360f), onUnitSphere);
    }

    public static class Application
    {
        /// <summary>Set by Quit: the host reads it and ends.</summary>
        public static bool quitCalled;
        public static void Quit() => quitCalled = true;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class QualitySettings
    {
        static int level;
        /// <summary>
        /// Stores whatever index it is given and ignores applyExpensiveChanges, and no rendering
        /// setting changes with the level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
        public static Color fogColor;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The last scene loaded, for the host to build.</summary>
        public static string loadedScene;
        /// <summary>
        /// Only records the name in Engine.pendingScene and loads nothing itself, whereas Unity's
        /// LoadScene loads the scene.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
