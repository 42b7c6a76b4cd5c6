// Stand-in for Unity's Mathf and Random (engine not available here): float helpers, a gradient noise of our own, and a seedable System.Random source.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Gives float helpers that mostly follow Unity's formulas; PerlinNoise is its own noise, so
    /// its values differ from Unity's, and Random draws from System.Random.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) => Math.Abs(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static int Max(params int[] values)
        {
            int m = values.Length > 0 ? values[0] : 0;
            foreach (int v in values) if (v > m) m = v;
            return m;
        }
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0, length);
        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);

        // 2D gradient noise: pseudo-random unit gradients on the integer lattice, quintic fade, scaled into 0..1.
        public static float PerlinNoise(float x, float y)
        {
            int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y);
            float fx = x - ix, fy = y - iy;
            float u = Fade(fx), v = Fade(fy);
            float a = Lerp(Grad(ix, iy, fx, fy), Grad(ix + 1, iy, fx - 1, fy), u);
            float b = Lerp(Grad(ix, iy + 1, fx, fy - 1), Grad(ix + 1, iy + 1, fx - 1, fy - 1), u);
            return Clamp01(0.5f + 0.70710678f * Lerp(a, b, v));
        }

        static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);

        static float Grad(int ix, int iy, float dx, float dy)
        {
            uint h = unchecked((uint)ix * 374761393u + (uint)iy * 668265263u);
            h = unchecked((h ^ (h >> 13)) * 1274126177u);
            double ang = (h ^ (h >> 16)) * (2 * Math.PI / 4294967296.0);
            return (float)(Math.Cos(ang) * dx + Math.Sin(ang) * dy);
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>
        /// A given seed yields a different sequence from Unity's, since System.Random is another
        /// generator.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }

        public static float value => (float)rng.NextDouble();

        /// <summary>
        /// When max is below min this returns min, whereas Unity draws from the reversed range.
        /// </summary>
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
        public static float Range(float min, float max) => min + (max - min) * value;

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = rng.NextDouble() * 2 - 1, a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(1 - z * z);
                return new Vector3((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r), (float)z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(rng.NextDouble(), 1.0 / 3);
    }
}
