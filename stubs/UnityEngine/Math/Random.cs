// Stand-in for UnityEngine.Random (Unity engine maths), not the engine's code.
namespace UnityEngine
{
    // Deterministic: a fixed seed until InitState sets another.
    public static class Random
    {
        static System.Random s_Generator = new System.Random(0);

        public static void InitState(int seed) { s_Generator = new System.Random(seed); }

        public static float value => (float)s_Generator.NextDouble();

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;

        // Upper bound excluded; with min > max the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return (int)s_Generator.NextInt64(minInclusive, maxExclusive);
            return (int)s_Generator.NextInt64(maxExclusive + 1L, minInclusive + 1L);
        }
    }
}
