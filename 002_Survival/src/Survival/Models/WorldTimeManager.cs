using Observer;
using Observer.Models;
using Save.Models;
using UnityEngine;
using Zenject;

namespace Survival.Models
{
	/// <summary>
	/// Runs the world clock (time of day, wrapping each DayLength seconds) and the total play
	/// time, shared as the observers "WorldTime" and "TotalPlayerTime".
	/// </summary>
	public class WorldTimeManager : ITickable
	{
		public const float DayLength = 600f;

		private Observable<float> _worldTime = new Observable<float>("WorldTime", true);
		private Observable<float> _totalPlayerTime = new Observable<float>("TotalPlayerTime", true);

		public WorldTimeManager(ObserverManager observers)
		{
			observers.RegisterObservable(ref _worldTime);
			observers.RegisterObservable(ref _totalPlayerTime);
		}

		public void SetTime(PlayerJson player)
		{
			_worldTime.SetValue(player.CurrentWorldTime % DayLength);
			_totalPlayerTime.SetValue(player.TotalPlayerTime);
		}

		public void Tick()
		{
			_worldTime.SetValue((_worldTime.Value + Time.deltaTime) % DayLength);
			_totalPlayerTime.SetValue(_totalPlayerTime.Value + Time.deltaTime);
		}
	}
}
