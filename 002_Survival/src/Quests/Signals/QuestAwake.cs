using Zenject;

namespace Quests.Signals
{
	/// <summary>
	/// A quest (uid) starts.
	/// </summary>
	public class QuestAwake : Signal<string, QuestAwake>
	{
	}
}
