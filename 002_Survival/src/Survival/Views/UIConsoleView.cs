using Acme.Gui.Abstractions;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views
{
	/// <summary>
	/// The "item gained" line on the HUD: the item's icon and a text made from the localized format
	/// ({0} the name, {1} the count).
	/// </summary>
	public class UIConsoleView : AbstractPanel
	{
		[SerializeField] private GameObject _line;
		[SerializeField] private Image _icon;
		[SerializeField] private Text _text;

		private string _format = "{0} +{1}";

		public void SetLable(string format)
		{
			_format = format;
		}

		public void Show(string icon, string name, int count)
		{
			_icon.SetSprite(icon);
			_text.text = string.Format(_format, name, count);
			_line.SetActive(true);
		}
	}
}
