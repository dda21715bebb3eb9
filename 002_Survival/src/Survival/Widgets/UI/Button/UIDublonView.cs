using System;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets.UI.Button
{
	/// <summary>
	/// The player's dublons with a button to the bank.
	/// </summary>
	public class UIDublonView : MonoBehaviour
	{
		[SerializeField] private Text _count;
		[SerializeField] private UISimpleButton _bank;

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void SetDublon(int count)
		{
			_count.text = count.ToString();
		}

		public void Listen(Action onClick)
		{
			_bank.Listen(onClick);
		}

		public void Unlisten()
		{
			_bank.Unlisten();
		}
	}
}
