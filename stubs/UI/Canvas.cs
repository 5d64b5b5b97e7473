// Stand-in for UnityEngine (UI module): Canvas and RenderMode, plain state.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public static void ForceUpdateCanvases() { }
    }
}
