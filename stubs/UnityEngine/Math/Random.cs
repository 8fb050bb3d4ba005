// Stand-in for the Unity engine (UnityEngine.Random): the shared pseudo-random generator.
namespace UnityEngine
{
    public static class Random
    {
        static int s_Seed = System.Environment.TickCount;
        static System.Random s_Generator = new System.Random(s_Seed);

        public static int seed { get { return s_Seed; } set { s_Seed = value; s_Generator = new System.Random(value); } }

        // Integer range: min inclusive, max exclusive; a reversed range gives (max, min].
        public static int Range(int min, int max)
        {
            if (min <= max) return min == max ? min : s_Generator.Next(min, max);
            return s_Generator.Next(max + 1, min + 1);
        }

        // Float range: both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (s_Generator.Next(0, (1 << 24) + 1) / (float)(1 << 24));
        }
    }
}
