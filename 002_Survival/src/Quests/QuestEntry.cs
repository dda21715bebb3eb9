using System;
using System.Collections.Generic;

namespace Quests
{
	/// <summary>
	/// A started quest and the progress of each of its goals (saved).
	/// </summary>
	[Serializable]
	public class QuestEntry
	{
		public string Uid;
		public Quest.Type Type;
		public List<double> Progress = new List<double>();
	}
}
