// Stand-in for UnityEngine.Object (Unity engine): instance ids, names, the "fake null" of a destroyed object,
// Destroy/DestroyImmediate/DontDestroyOnLoad, Instantiate and FindObjectOfType(s).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		private static int _nextInstanceId;

		private readonly int _instanceId;
		private string _name;
		internal bool _destroyed;
		internal bool _destroyQueued;

		public Object()
		{
			_instanceId = ++_nextInstanceId;
			_name = string.Empty;
		}

		public virtual string name
		{
			get => _name;
			set => _name = value ?? string.Empty;
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() => _instanceId;

		public override int GetHashCode() => _instanceId;

		public override bool Equals(object other)
		{
			if (other is Object o)
				return Same(this, o);
			return other == null && _destroyed;
		}

		public override string ToString() => $"{name} ({GetType().FullName})";

		private static bool IsNull(Object o) => o is null || o._destroyed;

		private static bool Same(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) => Same(a, b);

		public static bool operator !=(Object a, Object b) => !Same(a, b);

		public static implicit operator bool(Object o) => !IsNull(o);

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

		/// <summary>
		/// The allowDestroyingAssets argument is ignored in this stub, so an asset is destroyed
		/// like any other object; Unity refuses to destroy an asset unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj))
				return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target))
				return;
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null && go.transform.parent == null)
				go._scene = SceneManagement.SceneManager.DontDestroyScene;
			else if (go != null)
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindLive(type))
				return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in Engine.FindLive(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type) => new List<Object>(Engine.FindLive(type)).ToArray();

		public static Object Instantiate(Object original) => Engine.Clone(original, null, false, null, null);

		public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
			=> Engine.Clone(original, parent, instantiateInWorldSpace, null, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
			=> Engine.Clone(original, null, true, position, rotation);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
			=> Engine.Clone(original, parent, true, position, rotation);

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static T Instantiate<T>(T original, Transform parent) where T : Object
			=> (T)Instantiate((Object)original, parent, false);

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
			=> (T)Instantiate((Object)original, parent, worldPositionStays);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
			=> (T)Instantiate((Object)original, position, rotation);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
			=> (T)Instantiate((Object)original, position, rotation, parent);
	}
}
