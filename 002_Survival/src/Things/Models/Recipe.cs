using System;
using System.Collections.Generic;
using Survival.Models;

namespace Things.Models
{
	/// <summary>
	/// A crafting recipe of the item data base; Ingredients are the consumed items.
	/// </summary>
	[Serializable]
	public class Recipe : StationRecipe
	{
		public bool IsVisible = true;
		public int Order;

		public IEnumerable<Ingredient> Ingredients => Consume;
	}
}
