using System;

namespace Other
{
	/// <summary>
	/// Time helpers for analytics.
	/// </summary>
	public static class TimeManager
	{
		/// <summary>
		/// A duration as a coarse label, so that analytics can group it: under a minute in steps of
		/// 5 seconds ("15s"), then in whole minutes ("3m").
		/// </summary>
		public static string RoundTime(double seconds)
		{
			if (seconds < 60)
				return (int)(Math.Round(Math.Max(0, seconds) / 5) * 5) + "s";
			return (int)Math.Round(seconds / 60) + "m";
		}
	}
}
