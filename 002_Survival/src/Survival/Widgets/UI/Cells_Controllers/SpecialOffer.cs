using UnityEngine;

namespace Survival.Widgets.UI.Cells_Controllers
{
	/// <summary>
	/// The badge of a shop cell: "best seller" or "best cost", or none.
	/// </summary>
	public class SpecialOffer : MonoBehaviour
	{
		public enum OfferType
		{
			None,
			BestSeller,
			BestCost
		}

		[SerializeField] private GameObject _bestSeller;
		[SerializeField] private GameObject _bestCost;

		public void Show(bool show, OfferType type)
		{
			gameObject.SetActive(show);
			_bestSeller.SetActive(show && type == OfferType.BestSeller);
			_bestCost.SetActive(show && type == OfferType.BestCost);
		}
	}
}
