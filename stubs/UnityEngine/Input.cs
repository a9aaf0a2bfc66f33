// Stand-in for UnityEngine.Input: what the host feeds (mouse, keys, typed text, acceleration) for the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Home = 278, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, A = 97, D = 100, S = 115, W = 119, Mouse0 = 323 }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<int> s_MouseDown = new HashSet<int>();
        static readonly HashSet<int> s_MouseHeld = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }
        /// <summary>The characters typed this frame ('\b' for Backspace), as the phone's keyboard gives them.</summary>
        public static string inputString { get; private set; } = "";
        public static Vector3 acceleration { get; set; }
        public static bool multiTouchEnabled { get; set; }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return s_MouseDown.Contains(button); }
        public static bool GetMouseButton(int button) { return s_MouseHeld.Contains(button); }

        /// <summary>Host side: a key pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { s_Down.Add(key); if (key == KeyCode.Backspace) inputString += "\b"; }
        /// <summary>Host side: text typed during the next frame.</summary>
        public static void Type(string text) { inputString += text; }
        /// <summary>Host side: the mouse button goes down, is held or comes up at a position in the next frame.</summary>
        public static void SetMouse(int button, Vector3 position, TouchPhase phase)
        {
            mousePosition = position;
            if (phase == TouchPhase.Began) { s_MouseDown.Add(button); s_MouseHeld.Add(button); }
            else if (phase == TouchPhase.Ended) s_MouseHeld.Remove(button);
            else s_MouseHeld.Add(button);
        }
        internal static void EndFrame() { inputString = ""; s_Down.Clear(); s_MouseDown.Clear(); }
        internal static void Reset() { EndFrame(); s_MouseHeld.Clear(); acceleration = Vector3.zero; }
    }
}
