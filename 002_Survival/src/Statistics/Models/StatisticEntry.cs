using System;

namespace Statistics.Models
{
	/// <summary>
	/// One statistic: how many times it was counted and the sum of the amounts.
	/// </summary>
	[Serializable]
	public class StatisticEntry
	{
		public string Key;
		public int Count;
		public double Total;
	}
}
