using System;
using System.Collections.Generic;
using System.Linq;

namespace Survival.Models
{
	/// <summary>
	/// A pickable whose items are each given with their own chance; Weight is how often the
	/// generator picks it, IsAvailable whether it may be picked at all.
	/// </summary>
	[Serializable]
	public class PickableRandom : IPickable
	{
		public string Uid;
		public bool Special;
		public bool IsAvailable = true;
		public float Weight = 1f;
		public List<ItemEntry> Items = new List<ItemEntry>();

		string IPickable.Uid => Uid;
		bool IPickable.Special => Special;

		public IEnumerable<IItemEntry> GetEntries()
		{
			return Items.Where(i => UnityEngine.Random.value <= i.Chance).Cast<IItemEntry>().ToList();
		}
	}
}
