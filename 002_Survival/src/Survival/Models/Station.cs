using System;
using System.Collections.Generic;

namespace Survival.Models
{
	/// <summary>
	/// A station type of the station data base: its kind (the backpack panel it opens), its
	/// storages (input first, then output), saved entries and recipes.
	/// </summary>
	[Serializable]
	public class Station
	{
		[Serializable]
		public class Container
		{
			public string Uid;
			public int Size;
		}

		public string Uid;
		public string Name;
		public string Kind;
		public List<Container> Containers = new List<Container>();
		public List<LongEntry> Entries = new List<LongEntry>();
		public List<StationRecipe> Recipes = new List<StationRecipe>();
	}
}
