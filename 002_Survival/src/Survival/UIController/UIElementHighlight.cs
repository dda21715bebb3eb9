using UnityEngine;
using UnityEngine.UI;

namespace Survival.UIController
{
	/// <summary>
	/// Lights a control up (its image takes the highlight colour) or puts it back to the default.
	/// </summary>
	public class UIElementHighlight : MonoBehaviour
	{
		[SerializeField] private Image _image;
		[SerializeField] private Color _highlight = Color.white;
		[SerializeField] private Color _default = new Color(1f, 1f, 1f, 0.5f);

		public void SetHighlight()
		{
			_image.color = _highlight;
		}

		public void SetDefault()
		{
			_image.color = _default;
		}
	}
}
