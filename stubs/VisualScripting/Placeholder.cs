// Stand-in for the Unity.VisualScripting namespace: only imported, nothing used; one hidden type keeps the namespace.
namespace Unity.VisualScripting
{
    internal class Placeholder { }
}
