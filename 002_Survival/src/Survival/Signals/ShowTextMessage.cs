using System;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Shows a text message by localization key; the action runs when it is closed.
	/// </summary>
	public class ShowTextMessage : Signal<string, Action, ShowTextMessage>
	{
	}
}
