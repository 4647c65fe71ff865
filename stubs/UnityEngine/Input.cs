// Stand-in for Unity's engine: Input, whose values the host sets through EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keys with Unity's numbers (the ones a desktop host can press).
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
    }

    /// <summary>
    /// One finger on the screen.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    /// <summary>
    /// Axes, keys, mouse and touches as the host set them. A key or button edge lasts one frame.
    /// </summary>
    public static class Input
    {
        internal static Dictionary<string, float> s_axes = new Dictionary<string, float>();
        internal static HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        internal static HashSet<int> s_mouseHeld = new HashSet<int>();
        internal static HashSet<int> s_mouseDown = new HashSet<int>();
        internal static Vector3 s_mousePosition = Vector3.zero;
        internal static Touch[] s_touches = new Touch[0];

        public static float GetAxis(string axisName)
        {
            float value;
            return s_axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

        public static bool GetMouseButton(int button) { return s_mouseHeld.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return s_mouseDown.Contains(button); }

        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static int touchCount { get { return s_touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return s_touches[index];
        }

        /// <summary>
        /// Reads Unity's key names ("escape", "space", "a", "1", "up") and KeyCode names.
        /// </summary>
        public static KeyCode ParseKey(string name)
        {
            string lowerName = name.Trim().ToLowerInvariant();
            switch (lowerName)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.Return;
            }
            if (lowerName.Length == 1 && char.IsDigit(lowerName[0]))
            {
                return KeyCode.Alpha0 + (lowerName[0] - '0');
            }
            KeyCode key;
            if (Enum.TryParse(lowerName.Replace(" ", ""), true, out key))
            {
                return key;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        /// <summary>
        /// The frame is over: pressed keys and button edges end.
        /// </summary>
        internal static void EndFrame()
        {
            s_keysDown.Clear();
            s_mouseDown.Clear();
        }

        internal static void Reset()
        {
            s_axes.Clear();
            s_keysDown.Clear();
            s_mouseHeld.Clear();
            s_mouseDown.Clear();
            s_mousePosition = Vector3.zero;
            s_touches = new Touch[0];
        }
    }
}
