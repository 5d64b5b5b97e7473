// Stand-in for the FronkonGames.Artistic.TiltShift namespace: only imported; one hidden type keeps the namespace.
namespace FronkonGames.Artistic.TiltShift
{
    internal class Placeholder { }
}
