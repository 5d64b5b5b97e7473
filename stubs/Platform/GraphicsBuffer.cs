// Stand-in for UnityEngine.GraphicsBuffer: only a `using static` names it, so it is an empty class.
namespace UnityEngine
{
    public sealed class GraphicsBuffer { }
}
