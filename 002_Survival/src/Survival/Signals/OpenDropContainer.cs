using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Opens the loot container in front of the player.
	/// </summary>
	public class OpenDropContainer : Signal<OpenDropContainer>
	{
	}
}
