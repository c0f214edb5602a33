// Stand-in for the Unity engine: Input. There is no keyboard or touch screen: the host or a test
// presses and releases keys and touches the screen, which the game sees during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static readonly List<Touch> s_pending_touches = new List<Touch>();
        private static readonly List<Touch> s_touches = new List<Touch>();
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_pending_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_pending_up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);

        public static int touchCount { get { return s_touches.Count; } }

        public static Touch GetTouch(int index) { return s_touches[index]; }

        /// <summary>Not a Unity API: a finger touches the screen at the position in the next frame.</summary>
        public static void AddTouch(Vector2 position, TouchPhase phase) { s_pending_touches.Add(new Touch { position = position, phase = phase }); }

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

        /// <summary>Not a Unity API: the key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key) { s_pending_down.Add(key); }

        /// <summary>Not a Unity API: the key comes up in the next frame.</summary>
        public static void ReleaseKey(KeyCode key) { s_pending_up.Add(key); }

        internal static void NextFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (KeyCode key in s_pending_down) { s_down.Add(key); s_held.Add(key); }
            foreach (KeyCode key in s_pending_up) { s_up.Add(key); s_held.Remove(key); }
            s_pending_down.Clear();
            s_pending_up.Clear();
            s_touches.Clear();
            s_touches.AddRange(s_pending_touches);
            s_pending_touches.Clear();
        }

        internal static void Reset()
        {
            s_held.Clear(); s_pending_down.Clear(); s_pending_up.Clear(); s_down.Clear(); s_up.Clear();
            s_pending_touches.Clear(); s_touches.Clear();
        }
    }
}
