using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
	/// <summary>
	/// "Return to the raft?": close, cancel and return, with what the island still holds (objects
	/// taken of those seen, containers generated).
	/// </summary>
	public class UIBackToRaftPopup : UIPopupWindow2Buttons
	{
		[SerializeField] private Text _taken;
		[SerializeField] private Text _containers;

		public void SetCount(int taken, int generated)
		{
			_taken.text = taken.ToString();
			_containers.text = generated.ToString();
		}
	}
}
