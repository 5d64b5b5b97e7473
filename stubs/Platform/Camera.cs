// Stand-in for UnityEngine.Camera and Light: plain view settings and ray math; nothing renders.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public int cullingMask = -1;

        // Every camera made, oldest first: main looks among these rather than through the whole scene (scripts call it
        // each frame).
        static readonly System.Collections.Generic.List<Camera> made = new System.Collections.Generic.List<Camera>();
        public Camera() { made.Add(this); }

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                made.RemoveAll(c => c.destroyed);
                foreach (var c in made)
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Perspective ray through a screen pixel, starting on the near plane.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2f * pos.x / Screen.width - 1f) * tan * aspect, (2f * pos.y / Screen.height - 1f) * tan, 1f);
            var dir = transform.rotation * local;
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }
}
