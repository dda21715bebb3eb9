using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Hides (true) or shows the belt bar of the HUD.
	/// </summary>
	public class HideBeltBar : Signal<bool, HideBeltBar>
	{
	}
}
