using System.Collections;
using System.Collections.Generic;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Views
{
	/// <summary>
	/// The player's body: moves by a velocity in its own frame, stands on colliders below it
	/// (the raft), floats at the water surface when in the sea, climbs ladders, and turns its
	/// head (yaw on the body, pitch on the head), also toward a point it is told to look at.
	/// </summary>
	public class Movement : MonoBehaviour
	{
		/// <summary>
		/// How far below the water surface the feet are while swimming.
		/// </summary>
		private const float SwimDepth = 0.8f;
		private const float Reach = 2f;
		private const float Step = 0.5f;

		[SerializeField] private Camera _head;
		[SerializeField] private AudioSource _audio;
		[SerializeField] private float _waterLevel = -0.3f;

		private readonly List<GameObject> _ladders = new List<GameObject>();
		private float _pitch;

		public bool UseLadder => _ladders.Count > 0;
		public Vector3 Position => transform.position;
		public Vector3 Velocity { get; private set; }
		public bool Grounded { get; private set; }
		public float GroundDistance { get; private set; }

		public float WaterLevel()
		{
			return _waterLevel;
		}

		public bool IsSwimming()
		{
			return transform.position.y < _waterLevel - SwimDepth / 2f;
		}

		/// <summary>
		/// Moves by velocity (x sideways, z forward in the body's frame, y up) for this frame;
		/// landing on ground or the water surface stops the fall (velocity.y becomes 0).
		/// </summary>
		public void Move(ref Vector3 velocity)
		{
			Vector3 step = transform.rotation * new Vector3(velocity.x, 0f, velocity.z) + Vector3.up * velocity.y;
			Vector3 next = transform.position + step * Time.deltaTime;
			Grounded = false;
			RaycastHit hit;
			if (Physics.Raycast(next + Vector3.up * Reach, Vector3.down, out hit, Reach * 2f, LayerMask.GetMask("Foundation", "Island"))
			    && next.y <= hit.point.y + 0.01f)
			{
				// Ground more than a step above the feet is a side that stops the body: it gets up there by a jump.
				if (hit.point.y - transform.position.y > Step)
				{
					next.x = transform.position.x;
					next.z = transform.position.z;
				}
				else
				{
					next.y = hit.point.y;
					Grounded = true;
				}
			}
			float surface = _waterLevel - SwimDepth;
			if (!Grounded && next.y <= surface)
			{
				next.y = surface;
				Grounded = true;
			}
			if (Grounded && velocity.y < 0f) velocity.y = 0f;
			GroundDistance = Physics.Raycast(next + Vector3.up * 0.01f, Vector3.down, out hit, Reach * 2f)
				? next.y - hit.point.y
				: next.y - surface;
			Velocity = (next - transform.position) / Mathf.Max(Time.deltaTime, 0.0001f);
			transform.position = next;
		}

		public void SetPosition(Vector3 position)
		{
			transform.position = position;
			Velocity = Vector3.zero;
		}

		public void Yaw(float delta, float clamp)
		{
			Vector3 euler = transform.eulerAngles;
			float yaw = ((euler.y + delta + 180f) % 360f + 360f) % 360f - 180f;
			yaw = Mathf.Clamp(yaw, -clamp, clamp);
			transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		}

		public void Pitch(float delta, float clamp)
		{
			_pitch = Mathf.Clamp(_pitch - delta, -clamp, clamp);
			_head.transform.localRotation = Quaternion.Euler(_pitch, 0f, 0f);
		}

		/// <summary>
		/// Turns the body and head to face the point.
		/// </summary>
		public void LookAt(Vector3 position)
		{
			Vector3 direction = position - _head.transform.position;
			var flat = new Vector3(direction.x, 0f, direction.z);
			if (flat.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(flat);
			_pitch = -Mathf.Atan2(direction.y, flat.magnitude) * Mathf.Rad2Deg;
			_head.transform.localRotation = Quaternion.Euler(_pitch, 0f, 0f);
		}

		[Inject]
		private void Listen(PlayerLookAt lookAt)
		{
			lookAt.Listen(TurnTo);
		}

		/// <summary>
		/// Turns body and head to face the point over the time given (the HUD holds the input meanwhile).
		/// </summary>
		private void TurnTo(Vector3 position, float time)
		{
			StopAllCoroutines();
			StartCoroutine(Turning(position, time));
		}

		private IEnumerator Turning(Vector3 position, float time)
		{
			Quaternion body = transform.rotation;
			float pitch = _pitch;
			LookAt(position);
			Quaternion bodyTo = transform.rotation;
			float pitchTo = _pitch;
			for (float t = 0f; t < time; t += Time.deltaTime)
			{
				transform.rotation = Quaternion.Slerp(body, bodyTo, t / time);
				_pitch = Mathf.Lerp(pitch, pitchTo, t / time);
				_head.transform.localRotation = Quaternion.Euler(_pitch, 0f, 0f);
				yield return null;
			}
			LookAt(position);
		}

		public void Play(AudioClip clip)
		{
			_audio.PlayOneShot(clip);
		}

		public void EnterLadder(GameObject ladder)
		{
			if (!_ladders.Contains(ladder)) _ladders.Add(ladder);
		}

		public void ExitLadder(GameObject ladder)
		{
			_ladders.Remove(ladder);
		}
	}
}
