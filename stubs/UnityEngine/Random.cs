// Stands in for the engine's Random. Here: one System.Random inside, seeded and repeatable: InitState(n)
// or seed = n restarts the same sequence; the first use without a seed starts from seed 0.
// Range(int, int) excludes max; Range(float, float) includes both ends.

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);
        static int lastSeed;

        public static void InitState(int seed)
        {
            lastSeed = seed;
            rng = new System.Random(seed);
        }

        public static int seed
        {
            get => lastSeed;
            set => InitState(value);
        }

        // 0..1, both ends included.
        public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));

        public static int Range(int min, int max)
        {
            if (max > min) return rng.Next(min, max);
            if (max == min) return min;
            return rng.Next(max + 1, min + 1);
        }

        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
