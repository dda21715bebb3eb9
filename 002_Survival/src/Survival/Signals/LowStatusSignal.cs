using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A vital (uid) went low (true) or recovered.
	/// </summary>
	public class LowStatusSignal : Signal<bool, string, LowStatusSignal>
	{
	}
}
