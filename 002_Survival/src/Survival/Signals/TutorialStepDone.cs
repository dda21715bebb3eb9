using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A tutorial step (e.g. "Move", "Look") is done.
	/// </summary>
	public class TutorialStepDone : Signal<string, TutorialStepDone>
	{
	}
}
