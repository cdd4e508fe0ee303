// Stand-in for the Unity engine (UnityEngine.Application, RuntimePlatform): the player's application calls.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13,
        WebGLPlayer = 17,
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static void ExternalEval(string script) => Console.WriteLine("ExternalEval " + script);

        public static void Quit() => PlayerLoop.Quit();
    }
}
