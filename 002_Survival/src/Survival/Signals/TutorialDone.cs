using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// The tutorial is over.
	/// </summary>
	public class TutorialDone : Signal<TutorialDone>
	{
	}
}
