// Stand-in for the Unity engine (UnityEngine.Time): game time advanced by the player loop.
namespace UnityEngine
{
    public static class Time
    {
        internal static double _Time;
        internal static double _FixedTime;
        internal static double _UnscaledTime;
        internal static bool _InFixedStep;
        static float _DeltaTime;

        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;

        public static float time => (float)(_InFixedStep ? _FixedTime : _Time);
        public static float deltaTime => _InFixedStep ? fixedDeltaTime : _DeltaTime;
        public static float unscaledTime => (float)_UnscaledTime;

        internal static void BeginFrame()
        {
            // Unlike Unity, deltaTime has no cap at maximumDeltaTime.
            _DeltaTime = PlayerLoop.FrameTime * timeScale;
            _Time += _DeltaTime;
            _UnscaledTime += PlayerLoop.FrameTime;
        }

        internal static void Reset()
        {
            _Time = _FixedTime = _UnscaledTime = 0;
            _DeltaTime = 0;
            _InFixedStep = false;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }
}
