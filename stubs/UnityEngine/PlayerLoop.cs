// Stand-in for Unity's player loop and its static services (UnityEngine): PlayerLoop (the one
// entry with no Unity counterpart: the host calls Frame once a frame), Time, Input, Application,
// RuntimePlatform and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();

        /// <summary>
        /// Runs one frame: Start once, FixedUpdate, Update and the coroutines of every enabled
        /// MonoBehaviour of every live GameObject, then the frame's Destroy calls. Returns false when
        /// Application.Quit was called, so the host ends its loop.
        /// </summary>
        public static bool Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Input.NextFrame();
            List<MonoBehaviour> live = objects.SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                b.Message("Start");
            }
            foreach (MonoBehaviour b in live) if (b) b.Message("FixedUpdate");
            foreach (MonoBehaviour b in live) if (b) b.Message("Update");
            foreach (MonoBehaviour b in live) if (b) b.StepCoroutines();
            foreach (Object o in toDestroy.ToList()) o.DestroyNow();
            toDestroy.Clear();
            bool quit = Application.quitting;
            Application.quitting = false;
            return !quit;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], last = new bool[3], down = new bool[3], up = new bool[3];
        public static Vector3 mousePosition { get; set; }

        /// <summary>Set by the host; Down and Up read true on the next frame only.</summary>
        public static void SetMouseButton(int button, bool pressed) { held[button] = pressed; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }

        internal static void NextFrame()
        {
            for (int i = 0; i < held.Length; i++)
            {
                down[i] = held[i] && !last[i];
                up[i] = !held[i] && last[i];
                last[i] = held[i];
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13,
    }

    public static class Application
    {
        internal static bool quitting;
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TitanBattle");

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static void Quit() { quitting = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }
}
