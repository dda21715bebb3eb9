using System;
using Things.Models;

namespace Survival.Models
{
	/// <summary>
	/// What a station (or the crafting window) takes and gives, and how many seconds it works.
	/// </summary>
	[Serializable]
	public class StationRecipe
	{
		public string Uid;
		public Ingredient[] Consume = new Ingredient[0];
		public Ingredient[] Result = new Ingredient[0];
		public int Duration;
	}
}
