using System.Collections.Generic;
using Things.Models;
using UnityEngine;

namespace Survival.Models
{
	/// <summary>
	/// What a new player starts with in the backpack and on the belt (asset
	/// StartIngridients.json).
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/StartIngridients", fileName = "StartIngridients")]
	public class StartIngridients : ScriptableObject
	{
		public List<Ingredient> Backpack = new List<Ingredient>();
		public Ingredient[] Belt = new Ingredient[0];
	}
}
