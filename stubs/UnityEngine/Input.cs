// Stand-in for Unity's Input, KeyCode, Touch and TouchPhase (engine stand-in: plain, called members only):
// the keys, mouse axes and touches are set by the host per frame through Player.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Now = new HashSet<KeyCode>(), s_Before = new HashSet<KeyCode>();
        internal static Vector2 s_NextMouse, s_Mouse;
        internal static Touch[] s_Touches = new Touch[0];

        internal static void Reset()
        {
            s_Held.Clear(); s_Pressed.Clear(); s_Now.Clear(); s_Before.Clear();
            s_NextMouse = s_Mouse = Vector2.zero;
            s_Touches = new Touch[0];
        }

        // A pressed key is down for one frame and up the next; a held key stays down until released.
        internal static void NextFrame()
        {
            s_Before = s_Now;
            s_Now = new HashSet<KeyCode>(s_Held);
            s_Now.UnionWith(s_Pressed);
            s_Pressed.Clear();
            s_Mouse = s_NextMouse;
            s_NextMouse = Vector2.zero;
        }

        public static bool GetKey(KeyCode key) { return s_Now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Now.Contains(key) && !s_Before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Now.Contains(key) && s_Before.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get { return new Vector3(Player.ScreenWidth / 2f, Player.ScreenHeight / 2f, 0f); } }

        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
                case "Mouse X": return s_Mouse.x;
                case "Mouse Y": return s_Mouse.y;
                default: return 0f;
            }
        }
        static float Axis(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
