// Stand-in for the Unity engine: UnityEngine.Random (seed from STUB_RANDOM_SEED, else time-based).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = NewRng();

		static System.Random NewRng() =>
			int.TryParse(Environment.GetEnvironmentVariable("STUB_RANDOM_SEED"), out int seed) ? new System.Random(seed) : new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// Max exclusive; with min > max Unity returns a value in (max, min].
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return (int)(min + (long)(rng.NextDouble() * ((long)max - min)));
			return (int)(min - (long)(rng.NextDouble() * ((long)min - max)));
		}

		// Max inclusive.
		public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(0, 16777217) / 16777216.0);
	}
}
