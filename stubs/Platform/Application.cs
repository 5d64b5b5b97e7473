// Stand-in for UnityEngine platform state (Application, Screen, Cursor, QualitySettings): plain values tests can read.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public enum CursorMode { Auto, ForceSoftware }
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Application
    {
        public static SystemLanguage systemLanguage { get; internal set; } = Engine.MachineLanguage();
        public static int targetFrameRate = -1;
        /// <summary>
        /// This only records the request, while Unity's Quit ends the player.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size starts at 1920 by 1080 whatever the display, while Unity reports the actual
        /// window size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static bool fullScreen
        {
            get => fullScreenMode != FullScreenMode.Windowed;
            set => fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }

        // As in Unity, the change applies at the end of the frame: until then the old values read back.
        internal static (int w, int h, FullScreenMode mode)? pending;
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            pending = (width, height, fullscreenMode);
        }
        internal static void Apply()
        {
            if (pending is var (w, h, mode)) { width = w; height = h; fullScreenMode = mode; pending = null; }
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
        /// <summary>
        /// The cursor is only recorded and nothing on screen changes.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Engine.CursorSet = (texture, hotspot, cursorMode); }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static partial class Engine
    {
        public static bool QuitRequested { get; internal set; }     // Application.Quit was called
        public static (Texture2D texture, Vector2 hotspot, CursorMode mode) CursorSet { get; internal set; }   // the last Cursor.SetCursor

        public static void SetSystemLanguage(SystemLanguage language) { Application.systemLanguage = language; }

        // The machine's UI language, by its neutral culture's English name ("Chinese (Simplified)" is ChineseSimplified); Unknown if none fits.
        internal static SystemLanguage MachineLanguage()
        {
            CultureInfo c = CultureInfo.CurrentUICulture;
            if (!c.IsNeutralCulture) c = c.Parent;
            return Enum.TryParse(new string(c.EnglishName.Where(char.IsLetter).ToArray()), out SystemLanguage l) ? l : SystemLanguage.Unknown;
        }

        static partial void ApplyScreen() => Screen.Apply();

        static partial void ResetPlatform()
        {
            Application.systemLanguage = MachineLanguage();
            Application.targetFrameRate = -1;
            QuitRequested = false;
            CursorSet = default;
            Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
            Screen.Apply();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            QualitySettings.vSyncCount = 1;
        }
    }
}
