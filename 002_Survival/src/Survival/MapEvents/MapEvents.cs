using System.Collections.Generic;
using UnityEngine;

namespace Survival.MapEvents
{
	/// <summary>
	/// The table of map events (MapEvents.json).
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/MapEvents", fileName = "MapEvents")]
	public class MapEvents : ScriptableObject
	{
		public List<EventData> Events;
		public int MaxExtraAmount = 2;
	}
}
