using System;
using System.Collections.Generic;
using UnityEngine;

namespace Push.Local
{
	/// <summary>
	/// Schedules the device's local notifications (here: kept in a table and logged), one per slot;
	/// the text is chosen by a template index.
	/// </summary>
	public class LocalPushManager
	{
		[Serializable]
		public class Settings
		{
			public int JourneyPushIndex;
		}

		private readonly Dictionary<LocalPushIDs, KeyValuePair<int, DateTime>> _scheduled =
			new Dictionary<LocalPushIDs, KeyValuePair<int, DateTime>>();

		public void CreatePushByIndex(LocalPushIDs id, int templateIndex, int minutes)
		{
			DateTime at = DateTime.UtcNow.AddMinutes(minutes);
			_scheduled[id] = new KeyValuePair<int, DateTime>(templateIndex, at);
			Debug.Log("[LocalPush] " + id + " template " + templateIndex + " at " + at.ToString("u"));
		}

		public void CancelPush(LocalPushIDs id)
		{
			_scheduled.Remove(id);
		}
	}
}
