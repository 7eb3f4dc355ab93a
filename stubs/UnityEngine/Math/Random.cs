// Stand-in for the Unity engine (UnityEngine): Random. Seeded with 0 at start so runs repeat; Random.InitState reseeds.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random(0);

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>A float in [0, 1].</summary>
        public static float value => (float)(generator.Next(0, 16777217) / 16777216.0);

        /// <summary>A float between min and max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int from min included to max excluded; min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? generator.Next(min, max) : generator.Next(max + 1, min + 1);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value), s = Mathf.Lerp(saturationMin, saturationMax, value);
            return Color.HSVToRGB(h, s, Mathf.Lerp(valueMin, valueMax, value));
        }
    }
}
