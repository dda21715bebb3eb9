// Stand-in for UnityEngine.Physics (Unity engine): ray, sphere-cast and overlap queries over the live colliders by
// layer mask, and the trigger messages (OnTriggerEnter/Stay/Exit) checked once a frame. Any overlapping pair in
// which one collider is a trigger reports, with no Rigidbody needed; no bodies move.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		/// <summary>Every layer but "Ignore Raycast" (2).</summary>
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = ~0;

		private static readonly Dictionary<(int, int), (Collider, Collider)> _touching = new Dictionary<(int, int), (Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
			int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(ray, 0f, out hitInfo, maxDistance, layerMask, queryTriggerInteraction != QueryTriggerInteraction.Ignore);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(ray, radius, out hitInfo, maxDistance, layerMask, true);
		}

		/// <summary>Every collider the ray hits (triggers too), nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = Hits(ray, 0f, Mathf.Infinity, DefaultRaycastLayers, true);
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			var result = new List<Collider>();
			foreach (Collider collider in Live(layerMask, true))
			{
				if (collider.OverlapsSphere(position, radius))
				{
					result.Add(collider);
				}
			}
			return result.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			return OverlapSphere(position, radius, layerMask).Length > 0;
		}

		/// <summary>The nearest hit of a sweep of the given radius (0 for a ray).</summary>
		private static bool Cast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, bool triggers)
		{
			hitInfo = default;
			bool found = false;
			foreach (RaycastHit hit in Hits(ray, radius, maxDistance, layerMask, triggers))
			{
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		private static List<RaycastHit> Hits(Ray ray, float radius, float maxDistance, int layerMask, bool triggers)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider collider in Live(layerMask, triggers))
			{
				if (collider.Cast(ray, radius, out float distance, out Vector3 normal) && distance <= maxDistance)
				{
					hits.Add(new RaycastHit(collider, ray.GetPoint(distance) - normal * radius, distance));
				}
			}
			return hits;
		}

		/// <summary>The active colliders on the mask's layers; triggers only if asked (Unity's default setting: queries hit them).</summary>
		private static IEnumerable<Collider> Live(int layerMask, bool triggers)
		{
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (collider.IsActive && (layerMask & (1 << collider.gameObject.layer)) != 0 && (triggers || !collider.isTrigger))
				{
					yield return collider;
				}
			}
		}

		/// <summary>Called by each new collider: joins the trigger check to the engine's frame, once (Engine.Reset drops it).</summary>
		internal static void WatchTriggers()
		{
			Engine.FixedStep -= CheckTriggers;
			Engine.FixedStep += CheckTriggers;
		}

		private static void CheckTriggers()
		{
			var all = new List<Collider>();
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (collider.IsActive)
				{
					all.Add(collider);
				}
			}
			var now = new Dictionary<(int, int), (Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i];
					Collider b = all[j];
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b))
					{
						int ia = a.GetInstanceID();
						int ib = b.GetInstanceID();
						now[ia < ib ? (ia, ib) : (ib, ia)] = (a, b);
					}
				}
			}
			var previous = new Dictionary<(int, int), (Collider, Collider)>(_touching);
			_touching.Clear();
			foreach (KeyValuePair<(int, int), (Collider, Collider)> pair in now)
			{
				_touching[pair.Key] = pair.Value;
				Send(pair.Value, previous.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter");
			}
			// A pair that parted while both stay active reports the exit; a destroyed or deactivated one does not.
			foreach (KeyValuePair<(int, int), (Collider, Collider)> pair in previous)
			{
				(Collider a, Collider b) = pair.Value;
				if (!now.ContainsKey(pair.Key) && a != null && b != null && a.IsActive && b.IsActive)
				{
					Send(pair.Value, "OnTriggerExit");
				}
			}
		}

		private static void Send((Collider, Collider) pair, string message)
		{
			(Collider a, Collider b) = pair;
			if (a == null || b == null)
			{
				return;
			}
			a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}
	}
}
