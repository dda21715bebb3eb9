using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A short message to the player by localization key, and its kind.
	/// </summary>
	public class EventMessage : Signal<string, EventMessageType, EventMessage>
	{
	}
}
