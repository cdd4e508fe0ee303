// Stand-in for the Unity engine (UnityEngine.Application, RuntimePlatform): the player's application calls.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        WebGLPlayer,
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        // A desktop player, never the WebGL one
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// This prints the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static void ExternalEval(string script) => Console.WriteLine("ExternalEval " + script);

        public static void Quit() => PlayerLoop.Quit();
    }
}
