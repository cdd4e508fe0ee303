// Stand-in for the Unity engine's inspector attributes (UnityEngine.HideInInspector, Tooltip): markers only.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>
        /// Unlike Unity, the tooltip text is dropped.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
