using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Statistics.Models;
using Statistics.Signals;

namespace Statistics
{
	/// <summary>
	/// Counters by key, kept twice: for the current game (local, cleared when a new game starts)
	/// and for all time (global). SaveLocal writes both to the device; they are read back at start.
	/// </summary>
	public class StatisticsManager
	{
		private const string LocalKey = "Statistics.Local";
		private const string GlobalKey = "Statistics.Global";

		private readonly IDataService _data;
		private readonly Dictionary<string, StatisticEntry> _local;
		private readonly Dictionary<string, StatisticEntry> _global;

		public StatisticsManager(IDataService data, StatisticsInc inc, StatisticsAdd add, StatisticEvent statisticEvent)
		{
			_data = data;
			_local = Load(LocalKey);
			_global = Load(GlobalKey);
			inc.Listen(OnInc);
			add.Listen(OnAdd);
			statisticEvent.Listen(OnInc);
		}

		/// <summary>
		/// The current game's total of the statistic, 0 when it was never counted.
		/// </summary>
		public double Get(string key)
		{
			StatisticEntry entry;
			return _local.TryGetValue(key, out entry) ? entry.Total : 0;
		}

		/// <summary>
		/// The current game's entry, null when it was never counted.
		/// </summary>
		public StatisticEntry GetEntry(string key)
		{
			StatisticEntry entry;
			return _local.TryGetValue(key, out entry) ? entry : null;
		}

		/// <summary>
		/// The current game's entry, an empty one when it was never counted.
		/// </summary>
		public StatisticEntry GetLocalEntry(string key)
		{
			return GetEntry(key) ?? new StatisticEntry { Key = key };
		}

		/// <summary>
		/// The all-time entry, null when it was never counted.
		/// </summary>
		public StatisticEntry GetGlobalEntry(string key)
		{
			StatisticEntry entry;
			return _global.TryGetValue(key, out entry) ? entry : null;
		}

		public void SaveLocal()
		{
			_data.SetObject(LocalKey, ToData(_local));
			_data.SetObject(GlobalKey, ToData(_global));
			_data.Save();
		}

		public void ClearLocal()
		{
			_local.Clear();
		}

		private void OnInc(string key)
		{
			OnAdd(key, 1);
		}

		private void OnAdd(string key, double value)
		{
			Add(_local, key, value);
			Add(_global, key, value);
		}

		private static void Add(Dictionary<string, StatisticEntry> entries, string key, double value)
		{
			StatisticEntry entry;
			if (!entries.TryGetValue(key, out entry))
			{
				entry = new StatisticEntry { Key = key };
				entries[key] = entry;
			}
			entry.Count++;
			entry.Total += value;
		}

		private Dictionary<string, StatisticEntry> Load(string key)
		{
			var entries = new Dictionary<string, StatisticEntry>();
			var data = _data.GetObject<StatisticsData>(key);
			if (data != null)
			{
				foreach (var entry in data.Entries)
					entries[entry.Key] = entry;
			}
			return entries;
		}

		private static StatisticsData ToData(Dictionary<string, StatisticEntry> entries)
		{
			return new StatisticsData { Entries = new List<StatisticEntry>(entries.Values) };
		}
	}
}
