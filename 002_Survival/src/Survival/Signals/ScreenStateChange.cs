using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// The screen changed (a window opened, or the plain game screen is back).
	/// </summary>
	public class ScreenStateChange : Signal<ScreenState, ScreenStateChange>
	{
	}
}
