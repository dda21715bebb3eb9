// Stand-in for UnityEngine.GameObject (Unity engine): a named node with a Transform and components,
// active flags, tag and layer, component look-up and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _isAsset;
		internal int _scene;
		private string _tag = "Untagged";
		private int _layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, null)
		{
		}

		public GameObject(string name, params Type[] components)
		{
			base.name = name;
			_isAsset = Engine.MakingAssets;
			_scene = SceneManagement.SceneManager.ActiveHandle;
			bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Transform t = rect ? new RectTransform() : new Transform();
			t._gameObject = this;
			_components.Add(t);
			Engine.Register(this);
			if (components != null)
				foreach (Type type in components)
					if (type != typeof(Transform) && type != typeof(RectTransform))
						AddComponent(type);
		}

		public GameObject gameObject => this;

		public Transform transform => (Transform)_components[0];

		public bool activeSelf => _activeSelf;

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return _activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public bool isStatic { get; set; }

		public string tag
		{
			get => _tag;
			// Any string is accepted here, with null or empty becoming "Untagged", while Unity
			// throws a UnityException for a tag that is not defined in the project's tag list.
			set => _tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
		}

		public int layer
		{
			get => _layer;
			set
			{
				if (value < 0 || value > 31)
					throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]");
				_layer = value;
			}
		}

		public SceneManagement.Scene scene => new SceneManagement.Scene(transform.root.gameObject._scene);

		/// <summary>Not a prefab asset and not destroyed: takes part in the player loop.</summary>
		internal bool IsLive => !_destroyed && !transform.root.gameObject._isAsset;

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			_activeSelf = value;
			Engine.RefreshTree(this);
		}

		public bool CompareTag(string tag) => _tag == tag;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in _components)
				if (c.GetType().Name == type)
					return c;
			return null;
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			Collect(typeof(T), false, false, list);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			Collect(typeof(T), false, false, results);
		}

		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			Collect(type, false, false, list);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return null;
			Component own = GetComponent(type);
			if (own != null)
				return own;
			foreach (Transform child in transform._children)
			{
				Component found = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (found != null)
					return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(typeof(T), true, includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			Collect(typeof(T), true, includeInactive, results);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(type, true, includeInactive, list);
			return list.ToArray();
		}

		public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

		public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

		public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);

		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy)
					continue;
				Component found = t.gameObject.GetComponent(type);
				if (found != null)
					return found;
			}
			return null;
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (Transform t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy)
					t.gameObject.Collect(typeof(T), false, true, list);
			return list.ToArray();
		}

		private void Collect<T>(Type type, bool children, bool includeInactive, List<T> into)
		{
			if (children && !includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in _components)
				if (type.IsInstanceOfType(c))
					into.Add((T)(object)c);
			if (!children)
				return;
			foreach (Transform child in transform._children)
				child.gameObject.Collect(type, true, includeInactive, into);
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (_destroyed)
				return;
			bool received = false;
			foreach (Component c in _components.ToArray())
				if (c is MonoBehaviour && !c._destroyed)
					received |= Engine.Send(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError($"SendMessage {methodName} has no receiver!");
		}

		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);

		public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!activeInHierarchy)
				return;
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform._children.ToArray())
				child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.LiveGameObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (name.Contains('/') ? go.transform.PathEndsWith(name) : go.name == name)
					return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined just gives an empty array in this stub, unlike Unity, which
		/// throws a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.LiveGameObjects())
				if (go.activeInHierarchy && go._tag == tag)
					list.Add(go);
			return list.ToArray();
		}
	}
}
