// Stand-in for UnityEngine.Input: no devices here, the host sets the state. Named axes and held
// buttons stay until changed; a button edge, a key press, a mouse button release and touches are
// seen during exactly one frame (the next frame run after they were set).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>(), nextDown = new HashSet<string>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        static List<Touch> touchList = new List<Touch>(), nextTouches = new List<Touch>();
        static bool mouseUp, nextMouseUp;

        public static bool touchSupported { get; set; }
        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// The set value comes back at once, as with GetAxisRaw, without the smoothing over frames
        /// that Unity gives key-driven axes. An axis that was never set gives 0 here, where Unity
        /// throws for an axis not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Only the left button is tracked here, so buttons 1 and 2 always give false, while Unity
        /// reports them.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static Touch[] touches { get { return touchList.ToArray(); } }

        // Host setters.
        public static void SetAxis(string name, float v) { axes[name] = v; }
        public static void SetButton(string name, bool isHeld)
        {
            if (isHeld) { if (held.Add(name)) nextDown.Add(name); }
            else held.Remove(name);
        }
        public static void PressKey(KeyCode k) { nextKeys.Add(k); }
        public static void SetMousePosition(Vector3 p) { mousePosition = p; }
        public static void ReleaseMouse() { nextMouseUp = true; }
        public static void AddTouch(Touch t) { nextTouches.Add(t); }

        internal static void BeginFrame()
        {
            Swap(ref down, ref nextDown); Swap(ref keys, ref nextKeys); Swap(ref touchList, ref nextTouches);
            mouseUp = nextMouseUp; nextMouseUp = false;
        }
        internal static void EndFrame() { down.Clear(); keys.Clear(); touchList.Clear(); mouseUp = false; }
        static void Swap<T>(ref T a, ref T b) { T t = a; a = b; b = t; }
    }
}
