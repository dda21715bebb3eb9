using System;
using System.Collections.Generic;

namespace Quests
{
	/// <summary>
	/// A quest of the quest data base: done when every goal reached its count. A goal counts a
	/// statistics key (added or incremented) or a finished event message of that key.
	/// </summary>
	[Serializable]
	public class Quest
	{
		public enum Type
		{
			Tutorial,
			Island
		}

		[Serializable]
		public class Goal
		{
			public string Key;
			public double Count = 1;
		}

		public string Uid;
		public Type Kind;
		public List<Goal> Goals = new List<Goal>();
	}
}
