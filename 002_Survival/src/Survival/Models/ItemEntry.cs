using System;

namespace Survival.Models
{
	/// <summary>
	/// A possible item of a pickable or loot container, with its weight (Chance).
	/// </summary>
	[Serializable]
	public class ItemEntry : IItemEntry
	{
		public string Uid;
		public int Count = 1;
		public float Chance = 1f;
		public bool Special;

		string IItemEntry.Uid => Uid;
		int IItemEntry.Count => Count;
		bool IItemEntry.Special => Special;
	}
}
