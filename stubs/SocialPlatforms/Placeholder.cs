// Stand-in for the UnityEngine.SocialPlatforms.Impl namespace: only imported; one hidden type keeps the namespace.
namespace UnityEngine.SocialPlatforms.Impl
{
    internal class Placeholder { }
}
