using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A special item (uid) is out in the world or held.
	/// </summary>
	public class AddSpecialItem : Signal<string, AddSpecialItem>
	{
	}
}
