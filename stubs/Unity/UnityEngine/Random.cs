// Stand-in for the Unity engine (UnityEngine.Random): Unity's xorshift128 generator.
namespace UnityEngine
{
    public static class Random
    {
        static uint _X, _Y, _Z, _W;

        static Random()
        {
            InitState(System.Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            _X = (uint)seed;
            _Y = _X * 1812433253u + 1;
            _Z = _Y * 1812433253u + 1;
            _W = _Z * 1812433253u + 1;
        }

        static uint Next()
        {
            uint t = _X ^ (_X << 11);
            _X = _Y;
            _Y = _Z;
            _Z = _W;
            _W = _W ^ (_W >> 19) ^ t ^ (t >> 8);
            return _W;
        }

        static float Value => (Next() & 0x7FFFFF) / (float)0x7FFFFF;

        // Whole numbers: max is excluded.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return (int)(min + Next() % (uint)(max - min));
            return (int)(min - Next() % (uint)(min - max));
        }

        // Real numbers: max is included.
        public static float Range(float min, float max) => min + (max - min) * Value;
    }
}
