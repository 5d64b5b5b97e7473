// Stand-in for UnityEngine.Rendering.PostProcessing: a volume with its blend weight; no effect is drawn.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
        public float weight = 1f;
    }
}
