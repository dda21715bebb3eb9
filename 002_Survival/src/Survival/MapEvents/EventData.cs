using System;
using System.Collections.Generic;

namespace Survival.MapEvents
{
	/// <summary>
	/// A timed journey on the map: what it costs to start in coins, how long it takes in seconds
	/// and the item uids it rewards.
	/// </summary>
	[Serializable]
	public class EventData
	{
		public string Uid;
		public int DublonPrice;
		public float EndTime;
		public List<string> Rewards;
	}
}
