using Observer;
using Observer.Models;
using Survival.Models;
using UnityEngine;
using Zenject;

namespace Survival.Views
{
	/// <summary>
	/// The sun (the light's direction): turns with the world time, rising at a quarter of the day
	/// and highest at half.
	/// </summary>
	public class Sun : MonoBehaviour, ITickable
	{
		private Observable<float> _worldTime;

		[Inject]
		private void Construct(ObserverManager observers)
		{
			_worldTime = observers.GetObserver<float>("WorldTime");
		}

		public void Tick()
		{
			var angle = _worldTime.Value / WorldTimeManager.DayLength * 360f - 90f;
			transform.rotation = Quaternion.Euler(angle, 170f, 0f);
		}
	}
}
