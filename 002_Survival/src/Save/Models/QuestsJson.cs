using System;
using System.Collections.Generic;
using Quests;

namespace Save.Models
{
	/// <summary>
	/// Saved under "Quests.Data": the started quests with their progress and the done ones.
	/// </summary>
	[Serializable]
	public class QuestsJson
	{
		public List<QuestEntry> Started = new List<QuestEntry>();
		public List<string> Done = new List<string>();
	}
}
