using System;
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Controllers
{
	/// <summary>
	/// The pool of floating pickups: a taken pickup is only hidden, and Get hands a hidden one of
	/// the same uid out again before making a new object. At most MaxObjects are out at a time.
	/// </summary>
	public class PoolManager
	{
		private const int MaxObjects = 25;

		private readonly Dictionary<string, List<GameObject>> _pool = new Dictionary<string, List<GameObject>>();
		private Action<GameObject> _onInstantiate;
		private Transform _root;

		/// <summary>
		/// The spawner this pool serves.
		/// </summary>
		public PickableSpawner Spawner { get; set; }

		public void Listen(Action<GameObject> onInstantiate)
		{
			_onInstantiate = onInstantiate;
		}

		public void Unlisten()
		{
			_onInstantiate = null;
		}

		/// <summary>
		/// A hidden object of this uid, or a new one; null when MaxObjects are already out. The
		/// object is returned inactive; the spawner enables it.
		/// </summary>
		public GameObject Get(string uid, bool forMining)
		{
			int active = 0;
			foreach (var list in _pool.Values)
			{
				list.RemoveAll(go => go == null);
				foreach (var go in list)
				{
					if (go.activeSelf) active++;
				}
			}

			if (active >= MaxObjects) return null;

			if (!_pool.TryGetValue(uid, out var objects))
			{
				objects = new List<GameObject>();
				_pool[uid] = objects;
			}

			GameObject free = objects.Find(go => !go.activeSelf);
			if (free != null) return free;

			if (_root == null)
			{
				_root = new GameObject("Pickables").transform;
			}

			var created = new GameObject(uid);
			created.SetActive(false);
			created.transform.SetParent(_root, false);
			created.AddComponent<SphereCollider>().isTrigger = true;
			created.tag = "Item";
			created.layer = LayerMask.NameToLayer("Item");
			_onInstantiate?.Invoke(created);
			objects.Add(created);
			return created;
		}
	}
}
