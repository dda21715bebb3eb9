/*
 * Keeps the store offers in a list that Unity serializes into the asset, and lets callers
 * enumerate them without changing them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Acme.Market
{
	/// <summary>
	/// Every store offer (asset GoodsList.json).
	/// </summary>
	[CreateAssetMenu(menuName = "Acme/GoodsList", fileName = "GoodsList")]
	public class GoodsList : ScriptableObject
	{
		[SerializeField] private List<Goods> _goods = new List<Goods>();

		/// <summary>
		/// Returns the list itself rather than a copy, so an asset with no offers gives an empty
		/// sequence.
		/// </summary>
		public IEnumerable<Goods> All => _goods;
	}
}
