// Stand-in for the MagicaCloth2 namespace: only imported; one hidden type keeps the namespace.
namespace MagicaCloth2
{
    internal class Placeholder { }
}
