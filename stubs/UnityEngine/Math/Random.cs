// Stand-in for UnityEngine.Random (Unity engine): one generator; int Range excludes max, float Range includes it.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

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
