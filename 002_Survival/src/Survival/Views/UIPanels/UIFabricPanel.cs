using Acme.Gui.Abstractions;

namespace Survival.Views.UIPanels
{
	/// <summary>
	/// A station panel of the backpack window; it is attached and detached as any panel.
	/// </summary>
	public class UIFabricPanel : AbstractPanel
	{
	}
}
