using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A construction (uid) was built.
	/// </summary>
	public class BuildComplete : Signal<string, BuildComplete>
	{
	}
}
