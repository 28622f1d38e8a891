// Stand-in for Unity's UnityEngine.Random: Range (int max exclusive, float max inclusive), InitState.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random sRandom = new System.Random();

        public static void InitState(int seed)
        {
            // Reseeds System.Random, whose numbers for a seed differ from Unity's generator.
            sRandom = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive) return sRandom.Next(minInclusive, maxExclusive);
            if (maxExclusive == minInclusive) return minInclusive;
            return sRandom.Next(maxExclusive + 1, minInclusive + 1);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * (float)sRandom.NextDouble();
        }
    }
}
