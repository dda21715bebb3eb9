using System;
using System.Collections.Generic;
using Survival.Components;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
	/// <summary>
	/// Sets every pickup the spawner puts in the sea drifting with the current, and takes back the
	/// ones that drift out of reach (or all of them when the floating items are renewed).
	/// </summary>
	public class FloatingItemsManager : IInitializable, ITickable
	{
		[Serializable]
		public class Settings
		{
			// The raft's way through the water: pickups drift the other way (a tap on one aims the hook
			// ahead of it by this).
			public Vector3 Speed = new Vector3(0f, 0f, 1f);
			public float Distance = 200f;
		}

		private readonly PickableSpawner _spawner;
		private readonly Settings _settings;
		private readonly RenewSpawnFloatingItems _renew;
		private readonly List<PickableComponent> _floating = new List<PickableComponent>();

		public FloatingItemsManager(PickableSpawner spawner, Settings settings, RenewSpawnFloatingItems renew)
		{
			_spawner = spawner;
			_settings = settings;
			_renew = renew;
		}

		public void Initialize()
		{
			_spawner.Listen(OnSpawn);
			_renew.Listen(OnRenew);
		}

		public void Tick()
		{
			_floating.RemoveAll(p => p == null || !p.gameObject.activeSelf);
			foreach (var pickable in _floating.ToArray())
			{
				if (pickable.transform.position.magnitude > _settings.Distance)
				{
					pickable.Destroy();
				}
			}
		}

		private void OnSpawn(GameObject spawned)
		{
			var floating = spawned.GetComponent<FloatingItemComponent>() ?? spawned.AddComponent<FloatingItemComponent>();
			floating.Speed = -_settings.Speed;
			floating.IsFloating = true;
			_floating.Add(spawned.GetComponent<PickableComponent>());
		}

		private void OnRenew()
		{
			foreach (var pickable in _floating.ToArray())
			{
				if (pickable != null)
				{
					pickable.Destroy();
				}
			}

			_floating.Clear();
		}
	}
}
