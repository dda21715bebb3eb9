using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A special item (uid) is gone.
	/// </summary>
	public class RemoveSpecialItem : Signal<string, RemoveSpecialItem>
	{
	}
}
