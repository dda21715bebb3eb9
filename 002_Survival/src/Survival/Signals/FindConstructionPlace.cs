using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Starts placing the construction of an item (uid).
	/// </summary>
	public class FindConstructionPlace : Signal<string, FindConstructionPlace>
	{
	}
}
