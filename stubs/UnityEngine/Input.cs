// Stand-in for UnityEngine's input: a device whose keys, buttons, mouse and axes the host or a test sets for a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> taps = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool on)> queued = new List<(KeyCode, bool)>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool anyEvent;
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;

        internal static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear(); taps.Clear(); tapped.Clear(); queued.Clear(); axes.Clear();
            mousePosition = Vector3.zero; mouseScrollDelta = Vector2.zero; anyEvent = false;
        }

        internal static void Tap(KeyCode k) => taps.Add(k);
        internal static void Queue(KeyCode k, bool on) => queued.Add((k, on));
        internal static void SetAxis(string name, float v) => axes[name] = v;

        // Applies what was set since the last frame: a tap is down for one frame and up the next.
        internal static void NewFrame()
        {
            down.Clear(); up.Clear();
            anyEvent = tapped.Count > 0 || taps.Count > 0 || queued.Count > 0;
            foreach (KeyCode k in tapped) { held.Remove(k); up.Add(k); }
            tapped.Clear();
            foreach (KeyCode k in taps) { if (held.Add(k)) down.Add(k); tapped.Add(k); }
            taps.Clear();
            foreach (var (k, on) in queued)
            {
                if (on && held.Add(k)) down.Add(k);
                if (!on && held.Remove(k)) up.Add(k);
            }
            queued.Clear();
        }

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetKey(string name) => GetKey(Named(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Named(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Named(name));
        // Unity's key names: "a", "1", "space", "up", "left shift"...
        static KeyCode Named(string name)
        {
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name.EndsWith("up") || name.EndsWith("down") || name.EndsWith("left") || name.EndsWith("right"))
                if (System.Enum.TryParse(name + "Arrow", true, out KeyCode arrow)) return arrow;
            return System.Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : throw new System.ArgumentException($"Input Key named: {name} is unknown");
        }
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);

        // An axis the host or a test has set; Horizontal/Vertical fall back to the arrow and WASD keys.
        public static float GetAxis(string name)
        {
            if (axes.TryGetValue(name, out float v)) return v;
            if (name == "Horizontal") return Key(KeyCode.D, KeyCode.RightArrow) - Key(KeyCode.A, KeyCode.LeftArrow);
            if (name == "Vertical") return Key(KeyCode.W, KeyCode.UpArrow) - Key(KeyCode.S, KeyCode.DownArrow);
            // An axis that was never set, other than Horizontal and Vertical, gives 0 in this
            // stub, unlike Unity, which throws an ArgumentException for an axis that is not set
            // up.
            return 0;
        }
        /// <summary>
        /// This stub gives the same value as GetAxis. Here GetAxis itself returns the raw key value
        /// of -1, 0 or 1 at once, while Unity's GetAxis smooths keyboard input toward that value
        /// over several frames.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);
        static float Key(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1 : 0;
    }

    public static partial class Engine
    {
        // Presses a key (or mouse button KeyCode.Mouse0..) for the next frame; it is released the frame after.
        public static void Press(KeyCode k) => Input.Tap(k);
        public static void Hold(KeyCode k, bool down) => Input.Queue(k, down);
        public static void SetMouseButton(int button, bool down) => Input.Queue(KeyCode.Mouse0 + button, down);
        public static void SetAxis(string name, float value) => Input.SetAxis(name, value);
        public static void SetMouse(Vector3 position) => Input.mousePosition = position;
        public static void SetScroll(Vector2 delta) => Input.mouseScrollDelta = delta;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum CursorLockMode { None, Locked, Confined }
}
