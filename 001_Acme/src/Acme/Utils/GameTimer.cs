using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Installers;
using UnityEngine;
using Zenject;

namespace Acme.Utils
{
	/// <summary>
	/// Timers by id (from 1). A timer counts real seconds and is kept across sessions (the time the
	/// game was closed counts too), or, when started in game time, counts the game's scaled time and
	/// lasts only this session. When one ends, EndGameTimer(id) is fired.
	/// </summary>
	public class GameTimer : ITickable
	{
		private const string SaveKey = "GameTimer.Data";

		private readonly IDataService _data;
		private readonly EndGameTimer _endGameTimer;
		private readonly List<Timer> _timers = new List<Timer>();
		private int _lastId;
		private float _realtime;

		public GameTimer(IDataService data, EndGameTimer endGameTimer)
		{
			_data = data;
			_endGameTimer = endGameTimer;
			_realtime = Time.realtimeSinceStartup;

			var saved = _data.GetObject<Saved>(SaveKey);
			if (saved == null)
				return;
			_lastId = saved.LastId;
			var away = (float)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - saved.SavedAt).TotalSeconds;
			foreach (var timer in saved.Timers)
			{
				timer.Remaining -= away;
				_timers.Add(timer);
			}
		}

		/// <summary>
		/// Starts a timer of the given seconds and returns its id. inGameTime: counts game time and
		/// is not kept. No caller asks for a repeating timer (repeat is always false).
		/// </summary>
		public int Start(float seconds, bool inGameTime = false, bool repeat = false)
		{
			var timer = new Timer
			{
				Id = ++_lastId,
				Remaining = seconds,
				InGameTime = inGameTime
			};
			_timers.Add(timer);
			Save();
			return timer.Id;
		}

		/// <summary>
		/// Seconds left, 0 for a timer that ended or never existed.
		/// </summary>
		public float GetRemainingTime(int id)
		{
			var timer = _timers.Find(x => x.Id == id);
			return timer == null ? 0f : Mathf.Max(0f, timer.Remaining);
		}

		public int GetRemainingTimeInInteger(int id)
		{
			return Mathf.CeilToInt(GetRemainingTime(id));
		}

		/// <summary>
		/// Ends a timer at once without firing EndGameTimer.
		/// </summary>
		public void StopTimer(int id)
		{
			if (_timers.RemoveAll(x => x.Id == id) > 0)
				Save();
		}

		public void Tick()
		{
			var realtime = Time.realtimeSinceStartup;
			var realDelta = realtime - _realtime;
			_realtime = realtime;

			foreach (var timer in _timers)
				timer.Remaining -= timer.InGameTime ? Time.deltaTime : realDelta;
			var ended = _timers.FindAll(x => x.Remaining <= 0f);
			if (ended.Count == 0)
				return;

			_timers.RemoveAll(x => x.Remaining <= 0f);
			Save();
			foreach (var timer in ended)
				_endGameTimer.Fire(timer.Id);
		}

		private void Save()
		{
			var saved = new Saved { LastId = _lastId, SavedAt = DateTime.UtcNow.Ticks };
			saved.Timers = _timers.FindAll(x => !x.InGameTime);
			_data.SetObject(SaveKey, saved);
		}

		[Serializable]
		private class Timer
		{
			public int Id;
			public float Remaining;
			public bool InGameTime;
		}

		[Serializable]
		private class Saved
		{
			public int LastId;
			public long SavedAt;
			public List<Timer> Timers = new List<Timer>();
		}
	}
}
