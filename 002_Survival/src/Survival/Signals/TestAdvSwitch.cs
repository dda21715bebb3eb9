using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Debug: switches test advertising on or off.
	/// </summary>
	public class TestAdvSwitch : Signal<bool, TestAdvSwitch>
	{
	}
}
