using Acme.Gui.Abstractions;

namespace Survival.Views.UIView
{
	/// <summary>
	/// Base of the popups that slide in over the screen (the two-button popup, "not enough
	/// space"); they show, hide and close as any window view.
	/// </summary>
	public abstract class SlidingWindowPrefab : AbstractWindowPrefab
	{
	}
}
