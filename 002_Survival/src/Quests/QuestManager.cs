/*
 * Keeps the saved quest state: a list of started entries, each with one progress number per goal
 * of its quest, and a list of done uids. The constructor subscribes StartQuest and the three
 * counting signals. Count adds a value to every started goal with the matching key, and Check
 * moves an entry to Done through Finish once each counter has reached its goal's Count. Load
 * replaces the whole state, so it has to run before any signal, or progress counted earlier is
 * dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Quests.Signals;
using Save.Models;
using Statistics.Signals;
using Survival;
using Survival.Signals;

namespace Quests
{
	/// <summary>
	/// Runs the quests: QuestSignals.Awake starts one, statistics and finished event messages
	/// move its goals, and when all goals are reached (at once for a quest with none) it is done
	/// and QuestSignals.Done is fired. State is saved under "Quests.Data".
	/// </summary>
	public class QuestManager
	{
		private const string DataKey = "Quests.Data";

		private readonly IDataService _data;
		private readonly QuestsDataBase _quests;
		private readonly QuestSignals _signals;
		private QuestsJson _json = new QuestsJson();

		public QuestManager(IDataService data, QuestsDataBase quests, QuestSignals signals, StatisticsAdd statisticsAdd,
			StatisticsInc statisticsInc, EventMessage eventMessage)
		{
			_data = data;
			_quests = quests;
			_signals = signals;
			_signals.Awake.Listen(StartQuest);
			statisticsAdd.Listen((key, value) => Count(key, value));
			statisticsInc.Listen(key => Count(key, 1));
			eventMessage.Listen((key, type) =>
			{
				if (type == EventMessageType.Finish) Count(key, 1);
			});
		}

		public List<QuestEntry> Started => _json.Started;

		public void Load()
		{
			_json = _data.GetObject<QuestsJson>(DataKey) ?? new QuestsJson();
		}

		public void Clear()
		{
			_json = new QuestsJson();
			Save();
		}

		public void ForceDone(string uid)
		{
			QuestEntry entry = _json.Started.Find(e => e.Uid == uid);
			if (entry != null) Finish(entry);
		}

		private void StartQuest(string uid)
		{
			// Only uids in Started are skipped; a uid already in Done starts again.
			if (_json.Started.Any(e => e.Uid == uid)) return;
			Quest quest = _quests.Get(uid);
			// A uid unknown to the database gets no progress entries, so Check below finishes it
			// at once.
			var entry = new QuestEntry { Uid = uid, Type = quest == null ? Quest.Type.Tutorial : quest.Kind };
			if (quest != null) entry.Progress.AddRange(quest.Goals.Select(g => 0d));
			_json.Started.Add(entry);
			Save();
			Check(entry);
		}

		private void Count(string key, double value)
		{
			// Iterates a copy because Check may remove the entry from Started while the loop runs.
			foreach (QuestEntry entry in _json.Started.ToArray())
			{
				Quest quest = _quests.Get(entry.Uid);
				if (quest == null) continue;
				for (int i = 0; i < quest.Goals.Count && i < entry.Progress.Count; i++)
					if (quest.Goals[i].Key == key)
						entry.Progress[i] += value;
				Check(entry);
			}
		}

		private void Check(QuestEntry entry)
		{
			Quest quest = _quests.Get(entry.Uid);
			List<Quest.Goal> goals = quest == null ? new List<Quest.Goal>() : quest.Goals;
			for (int i = 0; i < goals.Count; i++)
				if (i >= entry.Progress.Count || entry.Progress[i] < goals[i].Count)
					return;
			Finish(entry);
		}

		private void Finish(QuestEntry entry)
		{
			_json.Started.Remove(entry);
			if (!_json.Done.Contains(entry.Uid)) _json.Done.Add(entry.Uid);
			Save();
			_signals.Done.Fire(entry.Uid);
		}

		private void Save()
		{
			_data.SetObject(DataKey, _json);
		}
	}
}
