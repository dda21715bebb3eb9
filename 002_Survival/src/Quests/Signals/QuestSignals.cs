namespace Quests.Signals
{
	/// <summary>
	/// The quest signals as one dependency: Awake when a quest starts, Done when it ends.
	/// </summary>
	public class QuestSignals
	{
		public readonly QuestAwake Awake;
		public readonly QuestDone Done;

		public QuestSignals(QuestAwake awake, QuestDone done)
		{
			Awake = awake;
			Done = done;
		}
	}
}
