using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Hides the text message.
	/// </summary>
	public class HideTextMessage : Signal<HideTextMessage>
	{
	}
}
