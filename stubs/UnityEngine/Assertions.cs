// Stand-in for the Unity engine: UnityEngine.Assertions (imported by the game, nothing in it is used; the internal
// marker type only makes the namespace exist).
namespace UnityEngine.Assertions
{
    internal static class AssertionsNamespace
    {
    }
}
