using System;

namespace Things.Models
{
	/// <summary>
	/// An amount of one item; Item is the resolved data base entry.
	/// </summary>
	[Serializable]
	public class Ingredient
	{
		public ThingType Thing;
		public int Amount;
		[NonSerialized] public Item Item;
	}
}
