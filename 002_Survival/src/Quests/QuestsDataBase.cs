using System.Collections.Generic;
using UnityEngine;

namespace Quests
{
	/// <summary>
	/// The quest data base (asset QuestsDataBase.json).
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/QuestsDataBase", fileName = "QuestsDataBase")]
	public class QuestsDataBase : ScriptableObject
	{
		public List<Quest> List = new List<Quest>();

		public Quest Get(string uid)
		{
			return List.Find(q => q.Uid == uid);
		}
	}
}
