// Stand-in for UnityEngine.Input and KeyCode (Unity engine, not available here): state comes from Engine's injection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps key state as held, down and up sets that NewFrame rebuilds each frame from queued key
    /// changes. Named axes and buttons are read from those sets through the axes table.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
        static Vector2 mouseDelta; static float wheel;

        internal static void NewFrame(List<(int code, bool down)> events, Vector2 delta, float scroll, string typed)
        {
            down.Clear(); up.Clear();
            int n = 0;
            for (; n < events.Count; n++)
            {
                var (code, isDown) = events[n];
                if (down.Contains(code) || up.Contains(code)) break; // a second change of one key waits for the next frame
                if (isDown) { if (held.Add(code)) down.Add(code); }
                else if (held.Remove(code)) up.Add(code);
            }
            events.RemoveRange(0, n);
            mouseDelta = delta; wheel = scroll; inputString = typed;
        }
        internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); }

        public static bool GetKey(KeyCode key) => held.Contains((int)key);
        public static bool GetKeyDown(KeyCode key) => down.Contains((int)key);
        public static bool GetKeyUp(KeyCode key) => up.Contains((int)key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition => Engine.MousePosition;
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static string inputString { get; private set; } = "";

        // the project's input axes as its settings give them (Engine.SetAxis): (positive keys, negative keys)
        internal static readonly Dictionary<string, (KeyCode[] pos, KeyCode[] neg)> axes = new Dictionary<string, (KeyCode[], KeyCode[])>();
        static (KeyCode[] pos, KeyCode[] neg) Axis(string name) =>
            axes.TryGetValue(name, out var a) ? a : throw new ArgumentException($"Input Axis {name} is not setup.");
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return mouseDelta.x;
                case "Mouse Y": return mouseDelta.y;
                case "Mouse ScrollWheel": return wheel;
            }
            var a = Axis(axisName);
            return (Array.Exists(a.pos, GetKey) ? 1 : 0) - (Array.Exists(a.neg, GetKey) ? 1 : 0);
        }
        /// <summary>
        /// GetAxis returns the raw value here, with no smoothing. Unity eases keyboard axes toward
        /// their target by the axis's gravity and sensitivity.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        public static bool GetButton(string buttonName) { var a = Axis(buttonName); return Array.Exists(a.pos, GetKey) || Array.Exists(a.neg, GetKey); }
        public static bool GetButtonDown(string buttonName) { var a = Axis(buttonName); return Array.Exists(a.pos, GetKeyDown) || Array.Exists(a.neg, GetKeyDown); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
    }
}
