// Stand-in for UnityEngine's Time, Screen, Application, Input, Debug, QualitySettings and the platform enums; the host sets what the device would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds device values as static properties the host can set, and gives the engine the pointer
    /// and one-frame key presses.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These can be set here, whereas in Unity they are read-only and change only through
        /// Screen.SetResolution.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 320;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "SaveData");
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Saves PlayerPrefs (as Unity does on quit), logs `quit` and raises Engine.QuitRequested.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.Log("quit");
            Engine.QuitRequested = true;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Spanish = 34,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    /// <summary>Mouse and touch 0 move together; the host and tests drive them with the setters.</summary>
    public static class Input
    {
        static Vector2 pointer;
        static bool down;
        static int extraTouches;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return pointer; } }

        /// <summary>
        /// A pressed mouse counts as one touch here, while desktop Unity reports a touchCount of
        /// zero for the mouse.
        /// </summary>
        public static int touchCount { get { return down ? 1 + extraTouches : 0; } }

        /// <summary>
        /// Only button 0 can ever be down, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && down; }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return new Touch { position = pointer };
        }

        /// <summary>Stand-in: puts the mouse and touch 0 at the position, pressed or not.</summary>
        public static void SetPointer(Vector2 position, bool isDown)
        {
            pointer = position;
            down = isDown;
        }

        /// <summary>Stand-in: extra fingers on the screen while the pointer is down.</summary>
        public static void SetExtraTouches(int count) { extraTouches = count; }

        /// <summary>Stand-in: GetKeyDown(key) is true during the next Frame only.</summary>
        public static void PressKey(KeyCode key) { keys.Add(key); }

        internal static bool pointerDown { get { return down; } }

        internal static void EndFrame()
        {
            keys.Clear();
        }

        internal static void Clear()
        {
            keys.Clear();
            pointer = Vector2.zero;
            down = false;
            extraTouches = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(OneLine(message)); }

        public static void LogWarning(object message) { Engine.Log(OneLine(message)); }

        static string OneLine(object message) { return (message?.ToString() ?? "Null").Replace("\r", " ").Replace("\n", " "); }
    }
}
