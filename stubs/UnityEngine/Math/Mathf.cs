// Stand-in for Unity's UnityEngine.Mathf and UnityEngine.Random (engine not available here).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Clamp01(float value) { return Clamp(value, 0, 1); }

		public static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * Clamp01(t);
		}

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = t * t * (3 - 2 * t);
			return from + (to - from) * t;
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			// The result never reaches max here, because NextDouble stays below 1, whereas Unity's
			// float Range can return max itself.
			return min + (float)rng.NextDouble() * (max - min);
		}
	}
}
