// Stand-in for UnityEngine.Random: Unity's random helpers backed by System.Random (seedable).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        static int s_Seed;
        public static int seed { get { return s_Seed; } set { s_Seed = value; rng = new System.Random(value); } }

        // int: max excluded (min returned when max <= min)
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        // float: max included
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
    }
}
