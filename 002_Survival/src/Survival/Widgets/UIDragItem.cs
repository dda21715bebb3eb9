using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
	/// <summary>
	/// The ghost of a dragged item: shows its icon and label under the finger until the drop.
	/// </summary>
	public class UIDragItem : MonoBehaviour
	{
		[SerializeField] private Image _icon;
		[SerializeField] private Text _label;

		public void SetItem(string iconName, string label)
		{
			_icon.sprite = string.IsNullOrEmpty(iconName) ? null : UISupport.GetSprite(iconName);
			_label.text = label;
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
