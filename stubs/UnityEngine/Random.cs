// Stand-in for UnityEngine.Random: Unity's random helpers backed by System.Random (seedable).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        static int s_Seed;
        public static int seed { get { return s_Seed; } set { s_Seed = value; rng = new System.Random(value); } }
        public static void InitState(int s) { seed = s; }

        // int: max excluded (min returned when max <= min)
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        // float: max included
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
        public static Vector2 insideUnitCircle
        {
            get { float a = value * 2f * Mathf.PI, r = Mathf.Sqrt(value); return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a)); }
        }
        public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); } }
        public static Vector3 onUnitSphere
        {
            get { float z = Range(-1f, 1f), a = value * 2f * Mathf.PI, r = Mathf.Sqrt(1f - z * z); return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z); }
        }
        public static Quaternion rotation { get { return Quaternion.Euler(value * 360f, value * 360f, value * 360f); } }
    }
}
