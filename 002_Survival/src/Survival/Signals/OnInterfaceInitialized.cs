using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// The HUD is built.
	/// </summary>
	public class OnInterfaceInitialized : Signal<OnInterfaceInitialized>
	{
	}
}
