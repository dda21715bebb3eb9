// Engine stand-in internals (not in Unity): the object registry, AddComponent, the Awake/OnEnable/OnDisable/
// OnDestroy life cycle, destruction and messages found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Engine
	{
		private static readonly List<GameObject> _gameObjects = new List<GameObject>();
		private static readonly List<ScriptableObject> _scriptables = new List<ScriptableObject>();
		private static readonly List<Component> _pendingWake = new List<Component>();
		private static readonly Dictionary<(Type, string), MethodInfo[]> _methods = new Dictionary<(Type, string), MethodInfo[]>();
		private static int _deferDepth;
		private static int _assetDepth;

		/// <summary>True while a prefab or asset is being made: new GameObjects are assets, not scene objects.</summary>
		internal static bool MakingAssets => _assetDepth > 0;

		internal static void Register(GameObject go) => _gameObjects.Add(go);

		private static void ForgetDestroyedGameObjects() => _gameObjects.RemoveAll(go => go._destroyed);

		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			foreach (GameObject go in _gameObjects.ToArray())
				if (!go._destroyed && go.IsLive)
					yield return go;
		}

		internal static IEnumerable<Object> FindLive(Type type)
		{
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				foreach (ScriptableObject so in _scriptables.ToArray())
					if (!so._destroyed && type.IsInstanceOfType(so))
						yield return so;
				yield break;
			}
			foreach (GameObject go in LiveGameObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go._components.ToArray())
					if (!c._destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		/// <summary>Awake/OnEnable of objects made from here on wait until EndDefer (scene build, scene object).</summary>
		internal static void BeginDefer() => _deferDepth++;

		internal static void EndDefer()
		{
			if (--_deferDepth > 0)
				return;
			Component[] pending = _pendingWake.ToArray();
			_pendingWake.Clear();
			foreach (Component c in pending)
				Refresh(c);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go == null)
				throw new NullReferenceException("AddComponent on a destroyed GameObject");
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError($"AddComponent asking for invalid type {type.Name}");
				return null;
			}
			if (type == typeof(Transform))
				return go.transform;
			if (type == typeof(RectTransform))
				return MakeRect(go);
			if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null)
			{
				Debug.LogWarning($"Can't add component '{type.Name}' to {go.name} because such a component is already added to the game object!");
				return null;
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
					if (required != null && go.GetComponent(required) == null)
						AddComponent(go, required);
			var component = (Component)Activator.CreateInstance(type, true);
			component._gameObject = go;
			go._components.Add(component);
			Refresh(component);
			return component;
		}

		/// <summary>Swaps the GameObject's Transform for a RectTransform, keeping its place and values.</summary>
		internal static RectTransform MakeRect(GameObject go)
		{
			Transform old = go.transform;
			if (old is RectTransform existing)
				return existing;
			var rect = new RectTransform
			{
				_gameObject = go,
				_localPosition = old._localPosition,
				_localRotation = old._localRotation,
				_localScale = old._localScale,
				_parent = old._parent
			};
			if (old._parent != null)
				old._parent._children[old._parent._children.IndexOf(old)] = rect;
			foreach (Transform child in old._children)
			{
				child._parent = rect;
				rect._children.Add(child);
			}
			old._children.Clear();
			old._destroyed = true;
			go._components[0] = rect;
			return rect;
		}

		/// <summary>Brings a component's messages in line with its state: Awake when first active, OnEnable/OnDisable.</summary>
		internal static void Refresh(Component c)
		{
			GameObject go = c._gameObject;
			if (c._destroyed || go == null)
				return;
			bool live = go.IsLive;
			if (!live && !c._onEnabled)
				return;
			if (live && _deferDepth > 0)
			{
				if (!_pendingWake.Contains(c))
					_pendingWake.Add(c);
				return;
			}
			bool active = live && go.activeInHierarchy;
			if (active && !c._awoken)
			{
				c._awoken = true;
				if (c is MonoBehaviour mb)
					_behaviours.Add(mb);
				Message(c, "Awake", null, false);
				if (c._destroyed)
					return;
				active = live && go.activeInHierarchy;
			}
			if (!(c is Behaviour b))
				return;
			bool want = active && b._enabled && b._awoken;
			if (want && !b._onEnabled)
			{
				b._onEnabled = true;
				if (!b._started && !b._startQueued && b is MonoBehaviour)
				{
					b._startQueued = true;
					_startQueue.Add(b);
				}
				Message(b, "OnEnable", null, false);
			}
			else if (!want && b._onEnabled)
			{
				b._onEnabled = false;
				Message(b, "OnDisable", null, false);
				if (!active && b is MonoBehaviour stopped)
					StopCoroutines(stopped, co => true);
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
				Refresh(c);
			foreach (Transform child in go.transform._children.ToArray())
				RefreshTree(child.gameObject);
		}

		internal static ScriptableObject NewScriptableObject(Type type)
		{
			if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException($"{type.Name} is not a ScriptableObject type");
			var instance = (ScriptableObject)Activator.CreateInstance(type, true);
			_scriptables.Add(instance);
			return instance;
		}

		internal static void WakeScriptableObject(ScriptableObject so)
		{
			Message(so, "Awake", null, false);
			if (!so._destroyed)
				Message(so, "OnEnable", null, false);
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (delay > 0f)
				_timedDestroys.Add((obj, Time.time + delay));
			else if (!obj._destroyQueued)
			{
				obj._destroyQueued = true;
				_destroyQueue.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj._destroyed)
				return;
			switch (obj)
			{
				case GameObject go:
					DestroyGameObject(go);
					break;
				case Transform t:
					Debug.LogError($"Can't destroy Transform component of '{t.name}'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					break;
				case Component c:
					if (c is Behaviour b && b._onEnabled)
					{
						b._onEnabled = false;
						Message(b, "OnDisable", null, false);
					}
					if (c._awoken)
						Message(c, "OnDestroy", null, false);
					Forget(c);
					c._gameObject._components.Remove(c);
					break;
				case ScriptableObject so:
					Message(so, "OnDisable", null, false);
					Message(so, "OnDestroy", null, false);
					so._destroyed = true;
					_scriptables.Remove(so);
					break;
				default:
					obj._destroyed = true;
					break;
			}
		}

		private static void DestroyGameObject(GameObject root)
		{
			var tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject go in tree)
				foreach (Component c in go._components.ToArray())
					if (c is Behaviour b && b._onEnabled && !b._destroyed)
					{
						b._onEnabled = false;
						Message(b, "OnDisable", null, false);
					}
			foreach (GameObject go in tree)
				foreach (Component c in go._components.ToArray())
					if (c._awoken && !c._destroyed)
						Message(c, "OnDestroy", null, false);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go._components.ToArray())
					Forget(c);
				go._destroyed = true;
			}
			root.transform._parent?._children.Remove(root.transform);
		}

		private static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform._children)
				Collect(child.gameObject, into);
		}

		private static void Forget(Component c)
		{
			c._destroyed = true;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, co => true);
				CancelInvokes(mb, null);
			}
		}

		/// <summary>Sends a message to a component (any access level, inherited); true if it has the method.</summary>
		internal static bool Send(Object target, string methodName, object value)
		{
			MethodInfo method = FindMethod(target.GetType(), methodName, value, value != null);
			if (method == null)
				return false;
			Message(target, methodName, value, value != null);
			return true;
		}

		/// <summary>Calls a message method if the object has one; an IEnumerator result runs as a coroutine.</summary>
		internal static void Message(Object target, string methodName, object value, bool hasValue)
		{
			// Any message that returns an IEnumerator is run as a coroutine here, Awake, OnEnable
			// and Update included. Unity accepts a coroutine for Start and some event messages,
			// but reports a script error for Awake, OnEnable or Update written as a coroutine.
			object result = Call(target, methodName, value, hasValue);
			if (result is IEnumerator routine && target is MonoBehaviour mb && !mb._destroyed)
				mb.StartCoroutine(routine);
		}

		/// <summary>Calls a method by name (any access level, inherited); exceptions are logged as Unity does.</summary>
		internal static object Call(Object target, string methodName, object value, bool hasValue)
		{
			MethodInfo method = FindMethod(target.GetType(), methodName, value, hasValue);
			if (method == null)
				return null;
			try
			{
				object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static bool HasMethod(Type type, string methodName) => FindMethod(type, methodName, null, false) != null;

		private static MethodInfo FindMethod(Type type, string methodName, object value, bool hasValue)
		{
			if (!_methods.TryGetValue((type, methodName), out MethodInfo[] candidates))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
							list.Add(m);
				candidates = list.ToArray();
				_methods[(type, methodName)] = candidates;
			}
			foreach (MethodInfo m in candidates)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (!hasValue && ps.Length == 0)
					return m;
				if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					return m;
			}
			if (hasValue)
				foreach (MethodInfo m in candidates)
					if (m.GetParameters().Length == 0)
						return m;
			return null;
		}
	}
}
