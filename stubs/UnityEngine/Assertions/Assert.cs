// Stand-in for the Unity engine (UnityEngine.Assertions): the namespace the game imports (no member is called).
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
