// Stand-in for the Unity engine (UnityEngine.Random): a seeded generator of ranges.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random _Random = new System.Random();

        public static void InitState(int seed)
        {
            _Random = new System.Random(seed);
        }

        // Whole numbers: max is excluded.
        public static int Range(int min, int max)
        {
            return min <= max ? _Random.Next(min, max) : _Random.Next(max + 1, min + 1);
        }

        // Real numbers: max is included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (_Random.Next(0x1000000 + 1) / (float)0x1000000);
        }
    }
}
