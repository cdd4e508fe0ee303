// Stand-in for the Unity engine (UnityEngine.Rendering): the shadow setting a renderer holds.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
