using System;
using Things.Models;

namespace Containers.Models
{
	/// <summary>
	/// One slot of a storage: an item and how many of it; empty when Thing is null.
	/// </summary>
	public class Cell
	{
		public Item Thing { get; private set; }
		public int Quantity { get; private set; }
		public float DurabilityPercent { get; private set; }
		public bool Selected { get; set; }
		public bool IsAvailable { get; private set; } = true;

		public bool IsEmpty()
		{
			return Thing == null || Quantity <= 0;
		}

		/// <summary>
		/// Adds to the stack when the cell holds the same item, otherwise replaces its content.
		/// </summary>
		public void Put(Item thing, int quantity)
		{
			if (thing == null || quantity <= 0) return;
			if (!IsEmpty() && Thing.Uid == thing.Uid)
			{
				Quantity += quantity;
				return;
			}
			Set(thing, quantity, 0);
		}

		public void Set(Item thing, int quantity, float durability)
		{
			Thing = thing;
			Quantity = quantity;
			DurabilityPercent = durability;
			if (thing == null || quantity <= 0) Reset();
		}

		/// <summary>
		/// Takes units away; the cell is emptied when none are left.
		/// </summary>
		public void Remove(int quantity)
		{
			Quantity -= quantity;
			if (Quantity <= 0) Reset();
		}

		public void Reset()
		{
			Thing = null;
			Quantity = 0;
			DurabilityPercent = 0;
			Selected = false;
		}

		public void SetAvailable(bool available)
		{
			IsAvailable = available;
		}
	}
}
