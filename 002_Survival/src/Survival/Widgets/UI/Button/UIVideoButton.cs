using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets.UI.Button
{
	/// <summary>
	/// The button over a locked cell: it opens the cell for a video, for dublons (with the price), or
	/// shows that there is no internet; it goes away once the cell is open.
	/// </summary>
	public class UIVideoButton : UISimpleButton
	{
		public enum ButtonType
		{
			Video,
			Dublons,
			NoInternet
		}

		private static readonly int BlinkHash = Animator.StringToHash("Blink");

		[SerializeField] private GameObject _video;
		[SerializeField] private GameObject _dublons;
		[SerializeField] private GameObject _noInternet;
		[SerializeField] private Text _cost;
		[SerializeField] private Animator _animator;

		public void SetType(ButtonType type)
		{
			_video.SetActive(type == ButtonType.Video);
			_dublons.SetActive(type == ButtonType.Dublons);
			_noInternet.SetActive(type == ButtonType.NoInternet);
		}

		public void SetCost(int cost)
		{
			_cost.text = cost.ToString();
		}

		public void SetBlink(bool blink)
		{
			_animator.SetBool(BlinkHash, blink);
		}
	}
}
