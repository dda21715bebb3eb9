using UnityEngine;

namespace Survival.Views.PrimitiveView.Models
{
	/// <summary>
	/// An item received, as shown on the screen: icon and text.
	/// </summary>
	public class ItemAdd
	{
		public readonly Sprite Icon;
		public readonly string Text;

		public ItemAdd(Sprite icon, string text)
		{
			Icon = icon;
			Text = text;
		}
	}
}
