using System;
using Things.Enums;

namespace Things.Models
{
	/// <summary>
	/// One entry of the item data base.
	/// </summary>
	[Serializable]
	public class Item
	{
		public ThingType Uid;
		public string Icon;
		public ThingClass Kind;
		public ThingUse Use;
		public bool IsDesctructable = true;
		public int StackSize = 1;
		public ConsumeEffect OnConsume = new ConsumeEffect();
		public BuildEffect OnBuild = new BuildEffect();

		/// <summary>
		/// What eating or using the item does; Remove takes one unit away, Replacement is put back.
		/// </summary>
		[Serializable]
		public class ConsumeEffect
		{
			public bool Remove = true;
			public int Hunger;
			public int Thirst;
			public int Health;
			public string Replacement;
		}

		/// <summary>
		/// The construction element a buildable item places.
		/// </summary>
		[Serializable]
		public class BuildEffect
		{
			public string Element;
		}
	}
}
