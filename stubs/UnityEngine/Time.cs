// Stand-in for the Unity engine: Time, Input, KeyCode, Screen, Application, QualitySettings, Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;
        private static float _deltaTime;
        private static float _savedDeltaTime;

        public static float time { get; private set; }
        /// <summary>
        /// Grows only by the frame times the host passes to Advance, so it is simulated time; in
        /// Unity it follows the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float deltaTime { get { return _deltaTime; } }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = Math.Max(0f, value); }
        }

        internal static void Advance(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled;
            realtimeSinceStartup += unscaled;
            _deltaTime = unscaled * _timeScale;
            time += _deltaTime;
        }

        internal static void BeginFixedStep()
        {
            _savedDeltaTime = _deltaTime;
            _deltaTime = fixedDeltaTime;
        }

        internal static void EndFixedStep()
        {
            _deltaTime = _savedDeltaTime;
        }

        internal static void Reset()
        {
            _timeScale = 1f;
            _deltaTime = 0;
            time = 0;
            realtimeSinceStartup = 0;
            unscaledDeltaTime = 0;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        B = 98,
        D = 100,
        G = 103,
        M = 109,
        R = 114,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    // The host and the tests set the input for the coming frame; Down/Up come from the change between frames.
    public static class Input
    {
        private static Vector3 _mousePosition;
        private static readonly bool[] _mouse = new bool[3];
        private static readonly bool[] _mouseBefore = new bool[3];
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysBefore = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition { get { return _mousePosition; } }

        // The left button (0).
        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            _mousePosition = screenPosition;
            _mouse[0] = held;
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                _keys.Add(key);
            }
            else
            {
                _keys.Remove(key);
            }
        }

        public static bool GetMouseButtonDown(int button) { return _mouse[button] && !_mouseBefore[button]; }
        public static bool GetMouseButtonUp(int button) { return !_mouse[button] && _mouseBefore[button]; }
        public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key) && !_keysBefore.Contains(key); }

        internal static void EndFrame()
        {
            Array.Copy(_mouse, _mouseBefore, _mouse.Length);
            _keysBefore.Clear();
            _keysBefore.UnionWith(_keys);
        }

        internal static void Reset()
        {
            _mousePosition = Vector3.zero;
            Array.Clear(_mouse, 0, _mouse.Length);
            Array.Clear(_mouseBefore, 0, _mouseBefore.Length);
            _keys.Clear();
            _keysBefore.Clear();
            multiTouchEnabled = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at a 1080 by 1920 portrait screen at 480 dpi; Unity reports the actual display.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 480f; } }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        /// <summary>
        /// Always Android here; Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { return EngineLoop.DataPath; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            // Only logs the URL; Unity opens it with the system.
            EngineLoop.Log("Application.OpenURL(" + url + ")");
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineLoop.Log(Format(message));
        }

        public static void LogWarning(object message)
        {
            EngineLoop.Log("Warning: " + Format(message));
        }

        public static void LogError(object message)
        {
            EngineLoop.Log("Error: " + Format(message));
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.Log("Exception: " + exception);
        }

        private static string Format(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
