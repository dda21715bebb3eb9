using System.Collections.Generic;
using UnityEngine;

namespace Survival.Ai.Vehicles
{
	/// <summary>
	/// A raft that sails a route of points at water level and carries passengers (enemies) on it.
	/// VehiclesSpawingManager moves it each frame and reports each point it reaches.
	/// </summary>
	public class Vehicle
	{
		private readonly List<Vector3> _route;
		private readonly float _speed;
		private readonly Dictionary<GameObject, Transform> _passengers = new Dictionary<GameObject, Transform>();

		private int _next;
		private bool _isMoving;
		private float _speedFactor = 1f;
		private float _pauseEnd;

		public Vehicle(string uid, List<Vector3> route, float speed)
		{
			Uid = uid;
			_route = route;
			_speed = speed;
			Body = new GameObject(uid);
			Body.transform.position = route[0];
			Body.transform.LookAt(route[1]);
			_next = 1;
		}

		public string Uid { get; }

		public GameObject Body { get; }

		/// <summary>
		/// True once the last point of the route is reached.
		/// </summary>
		public bool IsFinished => _next >= _route.Count;

		/// <summary>
		/// Seats the passenger on the raft at the offset; it sails with the raft until let off.
		/// </summary>
		public void SetPassenger(GameObject passenger, Vector3 localOffset)
		{
			_passengers[passenger] = passenger.transform.parent;
			passenger.transform.SetParent(Body.transform, false);
			passenger.transform.localPosition = localOffset;
		}

		public void StartMove()
		{
			_isMoving = true;
		}

		/// <summary>
		/// Stops the raft for the seconds given (infinity holds it until the next pause call).
		/// </summary>
		public void Pause(float seconds)
		{
			_pauseEnd = Time.time + seconds;
		}

		public void Change(VehiclesSpawingManager.VehicleChanges changes)
		{
			_speedFactor = changes.SpeedFactor;
			if (changes.DropPassengers)
			{
				DropPassengers();
			}
		}

		/// <summary>
		/// Puts every passenger still alive back under its former parent, where it stands now.
		/// </summary>
		public void DropPassengers()
		{
			foreach (var passenger in _passengers)
			{
				if (passenger.Key != null)
				{
					passenger.Key.transform.SetParent(passenger.Value, true);
				}
			}

			_passengers.Clear();
		}

		/// <summary>
		/// Sails toward the next point; returns that point's index when reached this frame, else -1.
		/// </summary>
		public int Step(float deltaTime)
		{
			if (!_isMoving || IsFinished || Time.time < _pauseEnd) return -1;

			Transform transform = Body.transform;
			Vector3 target = _route[_next];
			transform.position = Vector3.MoveTowards(transform.position, target, _speed * _speedFactor * deltaTime);
			if (transform.position != target) return -1;

			int reached = _next;
			_next++;
			if (!IsFinished)
			{
				transform.LookAt(_route[_next]);
			}

			return reached;
		}
	}
}
