using UnityEngine;

namespace Survival.Views.Other
{
	/// <summary>
	/// The drop target of the clothes on the character panel: an item dragged onto it is put on
	/// (PutCloth is fired).
	/// </summary>
	public class ClothDragRelease : MonoBehaviour
	{
		/// <summary>
		/// Put the selected cloth on, into its slot.
		/// </summary>
		public class PutCloth : Zenject.Signal<PutCloth>
		{
		}
	}
}
