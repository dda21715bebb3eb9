using System;
using Survival.Controllers;
using UnityEngine;
using Zenject;

namespace Survival.Components
{
	/// <summary>
	/// A placed station in the world: registers itself with the station manager on start and
	/// tells it when it goes away.
	/// </summary>
	public class UIStationComponent : MonoBehaviour
	{
		public string Station;
		public string Uid;
		public string Icon;

		[Inject] private StationManager _stations;

		public event Action Disposed = () => { };

		private void Start()
		{
			if (string.IsNullOrEmpty(Uid)) Uid = Guid.NewGuid().ToString();
			if (_stations != null) _stations.InitializeStation(this);
		}

		private void OnDestroy()
		{
			Disposed();
			Disposed = () => { };
		}
	}
}
