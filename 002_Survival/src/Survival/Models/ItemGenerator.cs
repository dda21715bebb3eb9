using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Survival.Models
{
	/// <summary>
	/// The floating pickables the sea brings (asset ItemGenerator.json), drawn by weight among
	/// the available ones.
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/ItemGenerator", fileName = "ItemGenerator")]
	public class ItemGenerator : ScriptableObject
	{
		public List<PickableRandom> List = new List<PickableRandom>();

		private List<PickableRandom> _available = new List<PickableRandom>();

		public void Initialize()
		{
			_available = List.Where(p => p.IsAvailable && p.Weight > 0).ToList();
		}

		/// <summary>
		/// A random available pickable by weight, or null when there is none.
		/// </summary>
		public IPickable Get()
		{
			float total = _available.Sum(p => p.Weight);
			if (total <= 0) return null;
			float roll = Random.Range(0f, total);
			foreach (PickableRandom pickable in _available)
			{
				roll -= pickable.Weight;
				if (roll < 0) return pickable;
			}
			return _available[_available.Count - 1];
		}

		public IPickable Get(string uid)
		{
			return List.Find(p => p.Uid == uid);
		}
	}
}
