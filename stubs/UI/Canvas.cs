// Stand-in for UnityEngine (UI module): Canvas and RenderMode, plain state.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        // Times the canvas was switched on; Unity rebuilds its layout and batches then.
        public int rebuilds { get; private set; }
        void OnEnable() { rebuilds++; }
        public static void ForceUpdateCanvases() { }
    }
}
