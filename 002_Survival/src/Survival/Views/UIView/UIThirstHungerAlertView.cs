using Acme.Gui.Abstractions;

namespace Survival.Views.UIView
{
	/// <summary>
	/// The hunger and thirst warning window; it shows and hides as any window view.
	/// </summary>
	public class UIThirstHungerAlertView : AbstractWindowPrefab
	{
	}
}
