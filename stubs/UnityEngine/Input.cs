// Stand-in for Unity's Input, KeyCode and Touch (engine stand-in: plain, called members only):
// the keys and mouse axes are set by the host per frame through Player; the screen is never touched.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Now = new HashSet<KeyCode>(), s_Before = new HashSet<KeyCode>();
        internal static Vector2 s_NextMouse, s_Mouse;
        static readonly Touch[] s_NoTouches = new Touch[0];

        internal static void Reset()
        {
            s_Held.Clear(); s_Pressed.Clear(); s_Now.Clear(); s_Before.Clear();
            s_NextMouse = s_Mouse = Vector2.zero;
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

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return s_Mouse.x;
                case "Mouse Y": return s_Mouse.y;
                default: return 0f;
            }
        }

        // No touches: there is none to give.
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return s_NoTouches; } }
        public static Touch GetTouch(int index) { return s_NoTouches[index]; }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27, Space = 32,
        Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        LeftShift = 304,
        Mouse0 = 323, Mouse1
    }
}
