using System.Collections.Generic;
using UnityEngine;

namespace Things.Models
{
	/// <summary>
	/// The item data base (asset Items.json): items by uid and the crafting recipes.
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/Items", fileName = "Items")]
	public class Items : ScriptableObject
	{
		public List<Item> List = new List<Item>();
		public List<Recipe> Recipes = new List<Recipe>();

		private Dictionary<string, Item> _byUid;

		public Item Get(string uid)
		{
			if (uid == null) return null;
			if (_byUid == null || _byUid.Count != List.Count)
			{
				_byUid = new Dictionary<string, Item>();
				foreach (Item item in List)
					_byUid[item.Uid.Uid] = item;
				foreach (Recipe recipe in Recipes)
					Resolve(recipe.Consume, recipe.Result);
			}
			Item found;
			return _byUid.TryGetValue(uid, out found) ? found : null;
		}

		public Item Get(ThingType type)
		{
			return type == null ? null : Get(type.Uid);
		}

		/// <summary>
		/// The recipe that makes the given element, or null.
		/// </summary>
		public Recipe GetRecipe(string element)
		{
			return Recipes.Find(r => r.Uid == element);
		}

		/// <summary>
		/// Fills each ingredient's Item from its Thing.
		/// </summary>
		public void Resolve(params Ingredient[][] lists)
		{
			foreach (Ingredient[] list in lists)
				if (list != null)
					foreach (Ingredient ingredient in list)
						ingredient.Item = Get(ingredient.Thing);
		}
	}
}
