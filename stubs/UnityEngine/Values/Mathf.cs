// Stand-in for UnityEngine.Mathf and UnityEngine.Random (Unity engine, not available here).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI, Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        // Math.Round rounds half to even, as Unity's Mathf.Round does.
        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float InverseLerp(float a, float b, float v) => a != b ? Clamp01((v - a) / (b - a)) : 0f;
        public static float MoveTowards(float cur, float target, float maxDelta) => Math.Abs(target - cur) <= maxDelta ? target : cur + Math.Sign(target - cur) * maxDelta;

        // Classic gradient noise in [0, 1], 0.5 on the integer lattice.
        static readonly int[] perm = MakePerm();
        static int[] MakePerm()
        {
            var r = new System.Random(0); var p = new int[512]; var b = new int[256];
            for (int i = 0; i < 256; i++) b[i] = i;
            for (int i = 255; i > 0; i--) { int j = r.Next(i + 1); int t = b[i]; b[i] = b[j]; b[j] = t; }
            for (int i = 0; i < 512; i++) p[i] = b[i & 255];
            return p;
        }
        static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
        static float Grad(int h, float x, float y) => ((h & 1) == 0 ? x : -x) + ((h & 2) == 0 ? y : -y);
        /// <summary>
        /// Values come from this file's own permutation, so the same x and y give other numbers
        /// than Unity's PerlinNoise.
        /// </summary>
        public static float PerlinNoise(float x, float y)
        {
            int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y); float xf = x - xi, yf = y - yi; xi &= 255; yi &= 255;
            float u = Fade(xf), v = Fade(yf);
            int aa = perm[perm[xi] + yi], ab = perm[perm[xi] + yi + 1], ba = perm[perm[xi + 1] + yi], bb = perm[perm[xi + 1] + yi + 1];
            float x1 = LerpU(Grad(aa, xf, yf), Grad(ba, xf - 1, yf), u), x2 = LerpU(Grad(ab, xf, yf - 1), Grad(bb, xf - 1, yf - 1), u);
            return Clamp01((LerpU(x1, x2, v) + 1) / 2);
        }
        static float LerpU(float a, float b, float t) => a + (b - a) * t;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        /// <summary>
        /// A seed repeats a System.Random sequence here, not Unity's generator, so seeded rolls
        /// differ from those in the engine.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }
        // int: upper bound excluded (min when equal; (max, min] when reversed); float: both bounds included.
        public static int Range(int min, int max) => max == min ? min : max > min ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        public static float Range(float min, float max) => min + (max - min) * value;
        [Obsolete("Use Random.Range instead")] public static float RandomRange(float min, float max) => Range(min, max);
        [Obsolete("Use Random.Range instead")] public static int RandomRange(int min, int max) => Range(min, max);
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
    }
}
