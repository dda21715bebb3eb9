using System.Collections.Generic;
using UnityEngine;

namespace Acme.Market
{
	/// <summary>
	/// How the store offers are shown (asset IAPsDataBase.json).
	/// </summary>
	[CreateAssetMenu(menuName = "Acme/IAPsDataBase", fileName = "IAPsDataBase")]
	public class IAPsDataBase : ScriptableObject
	{
		[SerializeField] private List<IAPItem> _items = new List<IAPItem>();

		public IEnumerable<IAPItem> GetAll()
		{
			return _items;
		}
	}
}
