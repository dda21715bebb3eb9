using System.Collections.Generic;
using Things.Models;
using UnityEngine;

namespace Survival.Models
{
	/// <summary>
	/// The gifts the Christmas tree can give (asset ChristmasGifts.json).
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/ChristmasGifts", fileName = "ChristmasGifts")]
	public class ChristmasGifts : ScriptableObject
	{
		[SerializeField] private Items _items;

		public List<ThingType> List = new List<ThingType>();

		public Item Get(ThingType thing)
		{
			return _items.Get(thing);
		}
	}
}
