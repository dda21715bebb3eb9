using System.Collections.Generic;
using UnityEngine;

namespace Survival.Views
{
	/// <summary>
	/// The player's body: moves by a local velocity (x sideways, z forward, y up) turned by its yaw,
	/// stands on the ground below it (the ground layers, cast down) or floats at the water surface,
	/// climbs the ladders it is in, turns (yaw) and tilts its head (pitch), and plays its footsteps.
	/// </summary>
	public class Movement : MonoBehaviour
	{
		private const float GroundCheck = 0.1f;
		private const float Far = 100f;

		[SerializeField] private Transform _head;
		[SerializeField] private AudioSource _audio;
		[SerializeField] private LayerMask _ground;
		[SerializeField] private float _waterLevel;
		[SerializeField] private float _floatDepth = 1f;

		private readonly HashSet<GameObject> _ladders = new HashSet<GameObject>();
		private float _pitch;

		public Vector3 Position
		{
			get { return transform.position; }
		}

		public Vector3 Velocity { get; private set; }
		public bool Grounded { get; private set; }

		public bool UseLadder
		{
			get { return _ladders.Count > 0; }
		}

		public float GroundDistance
		{
			get
			{
				RaycastHit hit;
				return Physics.Raycast(transform.position + Vector3.up * GroundCheck, Vector3.down, out hit, Far, _ground)
					? hit.distance - GroundCheck
					: Far;
			}
		}

		public void Move(ref Vector3 velocity)
		{
			var start = transform.position;
			var next = start + Quaternion.Euler(0f, transform.eulerAngles.y, 0f) * velocity * Time.deltaTime;
			Grounded = false;

			RaycastHit hit;
			if (velocity.y <= 0f && Physics.Raycast(new Vector3(next.x, start.y + GroundCheck, next.z), Vector3.down, out hit, Far, _ground)
				&& next.y <= hit.point.y + GroundCheck)
			{
				next.y = hit.point.y;
				Grounded = true;
			}
			var surface = _waterLevel - _floatDepth;
			if (next.y <= surface)
			{
				next.y = surface;
				Grounded = true;
			}

			transform.position = next;
			Velocity = Time.deltaTime > 0f ? (next - start) / Time.deltaTime : Vector3.zero;
		}

		public float WaterLevel()
		{
			return _waterLevel;
		}

		public bool IsSwimming()
		{
			return transform.position.y < _waterLevel && !UseLadder;
		}

		public void SetPosition(Vector3 position)
		{
			transform.position = position;
		}

		public void Yaw(float delta, float clamp)
		{
			var yaw = transform.eulerAngles.y + delta;
			while (yaw > 180f)
				yaw -= 360f;
			while (yaw < -180f)
				yaw += 360f;
			if (clamp < 360f)
				yaw = Mathf.Clamp(yaw, -clamp, clamp);
			transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		}

		public void Pitch(float delta, float clamp)
		{
			_pitch = Mathf.Clamp(_pitch - delta, -clamp, clamp);
			_head.localRotation = Quaternion.Euler(_pitch, 0f, 0f);
		}

		public void LookAt(Vector3 position)
		{
			var direction = position - _head.position;
			var flat = new Vector3(direction.x, 0f, direction.z);
			if (flat.sqrMagnitude > 0f)
				transform.rotation = Quaternion.LookRotation(flat);
			_pitch = -Mathf.Atan2(direction.y, flat.magnitude) * Mathf.Rad2Deg;
			_head.localRotation = Quaternion.Euler(_pitch, 0f, 0f);
		}

		public void Play(AudioClip clip)
		{
			_audio.PlayOneShot(clip);
		}

		public void EnterLadder(GameObject ladder)
		{
			_ladders.Add(ladder);
		}

		public void ExitLadder(GameObject ladder)
		{
			_ladders.Remove(ladder);
		}
	}
}
