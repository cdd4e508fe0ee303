// Stand-in for the Unity engine (UnityEngine.Screen, SleepTimeout): the player's screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
