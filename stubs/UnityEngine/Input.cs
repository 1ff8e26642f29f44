// Stand-in for UnityEngine's Input and KeyCode (no engine here): keys and mouse buttons set by the host, edges per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> toPress = new HashSet<KeyCode>(), toRelease = new HashSet<KeyCode>(), once = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        // Host side: down in the coming frame, up in the one after.
        public static void Press(KeyCode key)
        {
            toPress.Add(key);
            once.Add(key);
        }

        public static void Hold(KeyCode key) => toPress.Add(key);

        public static void Release(KeyCode key) => toRelease.Add(key);

        internal static void Advance()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in toRelease)
                if (held.Remove(k)) up.Add(k);
            toRelease.Clear();
            foreach (KeyCode k in toPress)
                if (held.Add(k)) down.Add(k);
            toPress.Clear();
            toRelease.UnionWith(once);
            once.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear();
            toPress.Clear(); toRelease.Clear(); once.Clear();
        }
    }

    /// <summary>
    /// Only part of Unity's KeyCode members are declared here, so keys such as the keypad keys,
    /// CapsLock and the joystick buttons do not exist in this stub.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }
}
