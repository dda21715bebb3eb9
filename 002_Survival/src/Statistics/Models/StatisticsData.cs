using System;
using System.Collections.Generic;

namespace Statistics.Models
{
	/// <summary>
	/// The saved form of a set of statistics.
	/// </summary>
	[Serializable]
	public class StatisticsData
	{
		public List<StatisticEntry> Entries = new List<StatisticEntry>();
	}
}
