// Stand-in for UnityEngine's legacy Input: key, mouse and axis state that the host sets through
// UnityStandIn.HostInput; a press reaches the game for exactly one frame's GetKeyDown. Not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        internal static readonly List<(KeyCode key, bool press)> s_Queue = new List<(KeyCode, bool)>();
        internal static readonly HashSet<KeyCode> s_ReleaseAfterFrame = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static float s_Scroll, s_PendingScroll;
        internal static Vector3 s_MousePosition, s_LastMousePosition;

        public static Vector3 mousePosition => s_MousePosition;
        public static Vector2 mouseScrollDelta => new Vector2(0, s_Scroll);
        public static bool anyKey => s_Held.Count > 0;
        public static bool anyKeyDown => s_Down.Count > 0;
        public static bool mousePresent => true;
        public static bool touchSupported => false;
        public static int touchCount => 0;
        /// <summary>
        /// Always empty here; Unity gives the characters typed during the frame.
        /// </summary>
        public static string inputString => "";

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool GetButton(string name) => s_Axes.TryGetValue(name, out float v) && v != 0;
        /// <summary>
        /// True on every frame the axis is non-zero here, not only on the frame the button goes
        /// down as in Unity.
        /// </summary>
        public static bool GetButtonDown(string name) => GetButton(name);

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse ScrollWheel": return s_Scroll;
                case "Mouse X": return s_MousePosition.x - s_LastMousePosition.x;
                case "Mouse Y": return s_MousePosition.y - s_LastMousePosition.y;
                // Keyboard axes jump straight between -1, 0 and 1 here, with none of the gradual
                // rise and fall that Unity's default Horizontal and Vertical axes have.
                case "Horizontal": return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
                default: return s_Axes.TryGetValue(axisName, out float v) ? v : 0f;
            }
        }
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        static float Pair(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        static KeyCode Parse(string name)
        {
            switch (name)
            {
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
                case "return": case "enter": return KeyCode.Return;
                case "left shift": return KeyCode.LeftShift;
                case "tab": return KeyCode.Tab;
                // An unknown key name gives KeyCode.None, so the string key queries answer false,
                // where Unity throws an ArgumentException.
                default: return System.Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
            }
        }

        internal static void BeginFrame()
        {
            foreach (var (key, press) in s_Queue)
            {
                if (press && s_Held.Add(key)) s_Down.Add(key);
                if (!press && s_Held.Remove(key)) s_Up.Add(key);
            }
            s_Queue.Clear();
            s_Scroll = s_PendingScroll;
            s_PendingScroll = 0;
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (KeyCode k in s_ReleaseAfterFrame) s_Queue.Add((k, false));
            s_ReleaseAfterFrame.Clear();
            s_LastMousePosition = s_MousePosition;
            s_Scroll = 0;
        }

        internal static void ResetState()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Queue.Clear(); s_ReleaseAfterFrame.Clear(); s_Axes.Clear();
            s_Scroll = s_PendingScroll = 0;
            s_MousePosition = s_LastMousePosition = Vector3.zero;
        }
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>The host's hand on the keyboard and mouse: what it sets reaches the game at the next frame.</summary>
    public static class HostInput
    {
        public static void Press(KeyCode key) => Input.s_Queue.Add((key, true));
        public static void Release(KeyCode key) => Input.s_Queue.Add((key, false));
        /// <summary>Held for the next frame, released after it.</summary>
        public static void Tap(KeyCode key) { Press(key); Input.s_ReleaseAfterFrame.Add(key); }
        public static void MouseButton(int button, bool down) => Input.s_Queue.Add((KeyCode.Mouse0 + button, down));
        public static Vector3 MousePosition { get => Input.s_MousePosition; set => Input.s_MousePosition = value; }
        /// <summary>The wheel's turn during the next frame.</summary>
        public static void Scroll(float amount) => Input.s_PendingScroll = amount;
        public static void Axis(string name, float value) => Input.s_Axes[name] = value;
    }
}
