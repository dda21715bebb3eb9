using UnityEngine;

namespace Survival.Views.Panels
{
	/// <summary>
	/// The Christmas tree in the world: one toy (a child) per input slot of its station, shown while
	/// the slot is filled.
	/// </summary>
	public class ChristmasTreeView : MonoBehaviour
	{
		public void Show(int index)
		{
			SetToy(index, true);
		}

		public void Hide(int index)
		{
			SetToy(index, false);
		}

		private void SetToy(int index, bool shown)
		{
			if (index < transform.childCount)
				transform.GetChild(index).gameObject.SetActive(shown);
		}
	}
}
