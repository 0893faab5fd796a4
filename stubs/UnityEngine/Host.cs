// Stand-in for the Unity engine's player loop, scenes, time, input, Application, PlayerPrefs and
// Debug. Host is the stand-in's own entry: the host registers the scenes and runs frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        internal class Pending { public MonoBehaviour target; public string method; public float due; }

        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static float now;
        internal static bool building;
        static float fixedTime;
        static Action pendingLoad;

        // Registers a scene builder under its name; the order of the calls is the build order.
        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static AsyncOperation Load(int index)
        {
            var operation = new AsyncOperation();
            pendingLoad = () =>
            {
                foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null && !g.keep).ToList()) go.Destroy();
                building = true;
                scenes[index].Value();
                building = false;
                foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null).ToList()) go.Refresh();
                operation.progress = 1f;
            };
            return operation;
        }

        // Runs frames in real time for the given span: the pending scene load, Start, FixedUpdate
        // every fixed step of scaled time, Update, due Invokes and LateUpdate.
        public static void Run(float seconds)
        {
            var clock = Stopwatch.StartNew();
            double last = 0;
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                Thread.Sleep(10);
                double t = clock.Elapsed.TotalSeconds;
                // Each frame's real step is capped at 0.1 seconds here, unlike Unity, whose cap is
                // Time.maximumDeltaTime.
                float dt = (float)Math.Min(t - last, 0.1);
                last = t;
                Frame(dt);
            }
        }

        static void Frame(float realDelta)
        {
            Action load = pendingLoad;
            pendingLoad = null;
            load?.Invoke();
            foreach (Action a in nextFrame.ToList()) { nextFrame.Remove(a); a(); }

            float scaled = realDelta * Time.timeScale;
            fixedTime += scaled;
            while (fixedTime >= Time.fixedDeltaTime && Time.timeScale > 0)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
            }
            Time.deltaTime = scaled;
            Each("Update");
            now += scaled;
            foreach (Pending p in invokes.Where(p => p.due <= now).OrderBy(p => p.due).ToList())
            {
                invokes.Remove(p);
                if (p.target) p.target.Send(p.method);
            }
            Each("LateUpdate");
        }

        static void Each(string message)
        {
            foreach (GameObject go in GameObject.all.ToList())
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.running) continue;
                    if (!b.started) { b.started = true; b.Send("Start"); }
                    if (b.running) b.Send(message);
                }
        }
    }

    public class AsyncOperation
    {
        public float progress;
    }

    public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// A settable field that reads LinuxPlayer unless the host changes it, unlike Unity, where
        /// platform is read-only and gives the running player's platform.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Host.Load(Host.scenes.FindIndex(s => s.Key == name));
        }

        public static AsyncOperation LoadLevelAsync(int index) { return Host.Load(index); }

        public static bool CanStreamedLevelBeLoaded(string name) { return Host.scenes.Any(s => s.Key == name); }

        /// <summary>
        /// Only prints the address to standard output here, unlike Unity, which opens it with the
        /// system's handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public static class Time
    {
        public static float deltaTime, fixedDeltaTime = 0.02f, timeScale = 1f;
    }

    public enum KeyCode { X = 120, Z = 122 }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
    }

    // Keys, axes, touches and tilt are set by the host, as the device would report them.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 acceleration;

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// An axis the host has not set reads 0 here, unlike Unity, which throws an
        /// ArgumentException for an axis missing from the input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in memory only and are gone when the process ends, unlike Unity, which
        /// saves them to disk.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }
}
