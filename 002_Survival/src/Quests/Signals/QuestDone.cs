using Zenject;

namespace Quests.Signals
{
	/// <summary>
	/// A quest (uid) is done.
	/// </summary>
	public class QuestDone : Signal<string, QuestDone>
	{
	}
}
