using System.Collections.Generic;
using Things.Models;
using UnityEngine;

namespace Survival.Models
{
	/// <summary>
	/// The station data base (asset Stations.json); Find resolves the recipes' items.
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/Stations", fileName = "Stations")]
	public class Stations : ScriptableObject
	{
		[SerializeField] private Items _items;

		public List<Station> List = new List<Station>();

		public Station Find(string uid)
		{
			Station station = List.Find(s => s.Uid == uid);
			if (station != null)
				foreach (StationRecipe recipe in station.Recipes)
					_items.Resolve(recipe.Consume, recipe.Result);
			return station;
		}
	}
}
