using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A tutorial quest (uid) starts.
	/// </summary>
	public class TutorialQuestStart : Signal<string, TutorialQuestStart>
	{
	}
}
