using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// The open loot container is taken away.
	/// </summary>
	public class RemoveDropContainer : Signal<RemoveDropContainer>
	{
	}
}
