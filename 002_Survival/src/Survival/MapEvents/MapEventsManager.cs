using System;
using Acme.Cloud.DataService.Interfaces;

namespace Survival.MapEvents
{
	/// <summary>
	/// Runs the map events: one at a time may be under way; it ends when its time is up or when
	/// sped up, and its reward is taken with FinishEvent. The running event and its end time are
	/// saved, so a journey goes on while the game is closed.
	/// </summary>
	public class MapEventsManager
	{
		private const string EVENT_KEY = "map.event.index";
		private const string END_KEY = "map.event.end";
		private const string DONE_KEY = "map.event.done";

		private readonly MapEvents _events;
		private readonly IDataService _dataService;

		public MapEventsManager(MapEvents events, IDataService dataService)
		{
			_events = events;
			_dataService = dataService;
		}

		public EventData GetEvent(string uid)
		{
			return _events.Events.Find(e => e.Uid == uid);
		}

		/// <summary>
		/// The journey the map shows: the running one, else the one after the last taken, in turn.
		/// </summary>
		public string CurrentEvent()
		{
			int index = StartedIndex();
			if (index < 0) index = (_dataService.GetInt(DONE_KEY) + 1) % _events.Events.Count;
			return _events.Events[index].Uid;
		}

		public bool IsEventStarted()
		{
			return StartedIndex() >= 0;
		}

		/// <summary>
		/// True once the running event's time is up (or it was sped up).
		/// </summary>
		public bool IsEventFinished(string uid)
		{
			int index = StartedIndex();
			return index >= 0 && _events.Events[index].Uid == uid && Now() >= _dataService.GetLong(END_KEY);
		}

		public void StartEvent(string uid)
		{
			int index = _events.Events.FindIndex(e => e.Uid == uid);
			if (index < 0 || IsEventStarted()) return;
			_dataService.SetInt(EVENT_KEY, index);
			_dataService.SetLong(END_KEY, Now() + (long) _events.Events[index].EndTime);
			_dataService.Save();
		}

		/// <summary>
		/// The speed-up: the running event ends now.
		/// </summary>
		public void QuickFinishEvent(string uid)
		{
			int index = StartedIndex();
			if (index < 0 || _events.Events[index].Uid != uid) return;
			_dataService.SetLong(END_KEY, Now());
			_dataService.Save();
		}

		/// <summary>
		/// The reward was taken: no event is running any more.
		/// </summary>
		public void FinishEvent(string uid)
		{
			int index = StartedIndex();
			if (index < 0 || _events.Events[index].Uid != uid) return;
			_dataService.SetInt(DONE_KEY, index);
			Clear();
		}

		/// <summary>
		/// How many items beyond one each reward gives, drawn anew for every reward.
		/// </summary>
		public int GetRandomAmount()
		{
			return UnityEngine.Random.Range(0, _events.MaxExtraAmount + 1);
		}

		/// <summary>
		/// Forgets the running event (a new game).
		/// </summary>
		public void Clear()
		{
			_dataService.Delete(EVENT_KEY);
			_dataService.Delete(END_KEY);
			_dataService.Save();
		}

		private int StartedIndex()
		{
			if (!_dataService.Has(EVENT_KEY)) return -1;
			int index = _dataService.GetInt(EVENT_KEY);
			return index < _events.Events.Count ? index : -1;
		}

		private static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
	}
}
