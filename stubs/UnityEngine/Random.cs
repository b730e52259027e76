// Headless stand-in for Unity's Random (int Range excludes max, float Range includes both ends).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rnd = new System.Random();

        public static void InitState(int seed) { rnd = new System.Random(seed); }

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? min + rnd.Next(max - min) : min - rnd.Next(min - max);
        }

        public static float Range(float min, float max) => min + (max - min) * (rnd.Next(16777217) / 16777216f);
    }
}
