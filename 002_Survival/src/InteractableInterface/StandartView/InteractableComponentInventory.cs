using Survival.Widgets;
using UnityEngine;
using Zenject;

namespace InteractableInterface.StandartView
{
	/// <summary>
	/// A backpack cell as an element of the interface tree: its uid and the place it is meant to go
	/// (a belt cell). Starting to drag it selects it under the inventory frame; the drop on the
	/// target ends the selection.
	/// </summary>
	public class InteractableComponentInventory : MonoBehaviour
	{
		[Inject] private InteractableSelecterInventory _selecter;

		public string Uid { get; private set; }
		public Transform Target { get; private set; }
		public bool IsSelected { get; set; }

		public void Set(string uid, Transform target)
		{
			Uid = uid;
			Target = target;
		}

		public void OnStart()
		{
			IsSelected = true;
			_selecter.Select(transform);
		}

		public void OnClick()
		{
			_selecter.Select(Target);
		}

		public void Deselect()
		{
			_selecter.Deselect();
		}
	}
}
