// Stand-in for Unity.Cinemachine: the brain component the files switch on and off; it drives nothing.
namespace Unity.Cinemachine
{
    public class CinemachineBrain : UnityEngine.MonoBehaviour { }
}
