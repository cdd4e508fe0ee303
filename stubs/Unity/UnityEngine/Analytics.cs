// Stand-in for the Unity engine (UnityEngine.Analytics): the game names it in a using only.
namespace UnityEngine.Analytics
{
    // A type keeps the namespace in the library.
    internal static class AnalyticsNamespace
    {
    }
}
