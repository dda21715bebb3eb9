using System.Collections.Generic;
using Construct.Model;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Vehicles
{
	/// <summary>
	/// Creates the zombie rafts and sails them: each comes from open water (point 0) to the side of
	/// the player's raft (point 1) and sails past it out to sea (point 2), where it is removed.
	/// Vehicles are known by uid, one of each at a time; the signals name them the same way.
	/// </summary>
	public class VehiclesSpawingManager : ITickable
	{
		/// <summary>
		/// A new speed (a factor of the normal one) and whether the passengers get off.
		/// </summary>
		public class VehicleChanges
		{
			public readonly float SpeedFactor;
			public readonly bool DropPassengers;

			public VehicleChanges(float speedFactor, bool dropPassengers)
			{
				SpeedFactor = speedFactor;
				DropPassengers = dropPassengers;
			}
		}

		private const float SPEED = 3f;
		private const float START_DISTANCE = 60f;
		private const float STOP_GAP = 3f;

		private readonly Builder _builder;
		private readonly VehicleArrivedToPoint _arrivedToPoint;
		private readonly Dictionary<string, Vehicle> _vehicles = new Dictionary<string, Vehicle>();

		public VehiclesSpawingManager(Builder builder, VehicleArrivedToPoint arrivedToPoint, VehiclePause pause,
			VehicleDestroy destroy, VehicleManagement management)
		{
			_builder = builder;
			_arrivedToPoint = arrivedToPoint;
			pause.Listen(OnPause);
			destroy.Listen(Destroy);
			management.Listen(OnManagement);
		}

		/// <summary>
		/// A new raft on a route from a random side; an older vehicle with the same uid is removed.
		/// </summary>
		public Vehicle CreateRaft(string uid)
		{
			Destroy(uid);
			float angle = Random.Range(0f, Mathf.PI * 2f);
			var direction = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
			var side = new Vector3(-direction.z, 0f, direction.x);
			Vector3 stop = direction * (_builder.GetRecommenedDistance() + STOP_GAP);
			var route = new List<Vector3>
			{
				direction * START_DISTANCE,
				stop,
				stop + side * START_DISTANCE
			};
			var vehicle = new Vehicle(uid, route, SPEED);
			_vehicles[uid] = vehicle;
			return vehicle;
		}

		public bool IsVehicleAlreadyInGame(string uid)
		{
			return _vehicles.ContainsKey(uid);
		}

		public void Tick()
		{
			foreach (var vehicle in new List<Vehicle>(_vehicles.Values))
			{
				int point = vehicle.Step(Time.deltaTime);
				if (point < 0) continue;
				_arrivedToPoint.Fire(vehicle.Uid, point);
				if (vehicle.IsFinished)
				{
					Destroy(vehicle.Uid);
				}
			}
		}

		private void OnPause(string uid, float seconds)
		{
			if (_vehicles.TryGetValue(uid, out var vehicle))
			{
				vehicle.Pause(seconds);
			}
		}

		private void OnManagement(string uid, VehicleChanges changes)
		{
			if (_vehicles.TryGetValue(uid, out var vehicle))
			{
				vehicle.Change(changes);
			}
		}

		/// <summary>
		/// Lets the passengers off (they are not the raft's to destroy) and removes the raft.
		/// </summary>
		private void Destroy(string uid)
		{
			if (!_vehicles.TryGetValue(uid, out var vehicle)) return;
			_vehicles.Remove(uid);
			vehicle.DropPassengers();
			Object.Destroy(vehicle.Body);
		}
	}
}
