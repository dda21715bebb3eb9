using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A station finished its work and has items to collect.
	/// </summary>
	public class CollectItems : Signal<CollectItems>
	{
	}
}
