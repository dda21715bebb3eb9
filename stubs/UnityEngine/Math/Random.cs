// Stand-in for UnityEngine.Random (Unity engine): one seeded generator; int Range excludes max, float Range includes it.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int _seed = Environment.TickCount;
		private static System.Random _random = new System.Random(_seed);

		public static void InitState(int seed)
		{
			_seed = seed;
			_random = new System.Random(seed);
		}

		[Obsolete("Use InitState")]
		public static int seed
		{
			get => _seed;
			set => InitState(value);
		}

		// In [0, 1], both ends included.
		public static float value => (float)(_random.Next(0, 0x1000001) / (double)0x1000000);

		public static float Range(float min, float max) => min + (max - min) * value;

		// min..max-1; max itself only when min == max; a reversed range gives max+1..min.
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return min + _random.Next(max - min);
			}
			return min == max ? min : max + 1 + _random.Next(min - max);
		}

		[Obsolete("Use Range")]
		public static float RandomRange(float min, float max) => Range(min, max);

		[Obsolete("Use Range")]
		public static int RandomRange(int min, int max) => Range(min, max);
	}
}
