using System.Collections;
using Survival.Views.PrimitiveView.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.PrimitiveView
{
	/// <summary>
	/// The splash of an item received: its icon and text show for a while, then hide.
	/// </summary>
	public class SplashView : MonoBehaviour
	{
		[SerializeField] private Image _icon;
		[SerializeField] private Text _text;
		[SerializeField] private float _duration = 2f;

		public void ShowItemGet(ItemAdd item)
		{
			_icon.sprite = item.Icon;
			_text.text = item.Text;
			gameObject.SetActive(true);
			StopAllCoroutines();
			StartCoroutine(HideLater());
		}

		private IEnumerator HideLater()
		{
			yield return new WaitForSeconds(_duration);
			gameObject.SetActive(false);
		}
	}
}
