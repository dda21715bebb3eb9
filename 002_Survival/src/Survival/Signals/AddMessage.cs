using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A line for the console.
	/// </summary>
	public class AddMessage : Signal<string, AddMessage>
	{
	}
}
