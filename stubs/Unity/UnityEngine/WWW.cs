// Stand-in for the Unity engine (UnityEngine.WWW): URL decoding only.
using System;

namespace UnityEngine
{
    public class WWW
    {
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
