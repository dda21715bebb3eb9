// Stand-in for UnityEngine.Component (Unity engine): a part of a GameObject; forwards look-ups and messages to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject _gameObject;
		internal bool _awoken;
		internal bool _onEnabled;
		internal bool _started;
		internal bool _startQueued;

		public GameObject gameObject => _gameObject;

		public Transform transform => _gameObject?.transform;

		public override string name
		{
			// Without a GameObject the name falls back to the Object's own name in this stub; in
			// Unity a component always belongs to one.
			get => _gameObject != null ? _gameObject.name : base.name;
			set
			{
				if (_gameObject != null)
					_gameObject.name = value;
				else
					base.name = value;
			}
		}

		public string tag
		{
			get => _gameObject.tag;
			set => _gameObject.tag = value;
		}

		public bool CompareTag(string tag) => _gameObject.CompareTag(tag);

		public T GetComponent<T>() => _gameObject.GetComponent<T>();

		public Component GetComponent(Type type) => _gameObject.GetComponent(type);

		public Component GetComponent(string type) => _gameObject.GetComponent(type);

		public bool TryGetComponent<T>(out T component) => _gameObject.TryGetComponent(out component);

		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();

		public void GetComponents<T>(List<T> results) => _gameObject.GetComponents(results);

		public Component[] GetComponents(Type type) => _gameObject.GetComponents(type);

		public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>(false);

		public T GetComponentInChildren<T>(bool includeInactive) => _gameObject.GetComponentInChildren<T>(includeInactive);

		public Component GetComponentInChildren(Type type) => _gameObject.GetComponentInChildren(type, false);

		public Component GetComponentInChildren(Type type, bool includeInactive) => _gameObject.GetComponentInChildren(type, includeInactive);

		public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);

		public void GetComponentsInChildren<T>(List<T> results) => _gameObject.GetComponentsInChildren(false, results);

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => _gameObject.GetComponentsInChildren(includeInactive, results);

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => _gameObject.GetComponentsInChildren(type, includeInactive);

		public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>(false);

		public T GetComponentInParent<T>(bool includeInactive) => _gameObject.GetComponentInParent<T>(includeInactive);

		public Component GetComponentInParent(Type type) => _gameObject.GetComponentInParent(type, false);

		public T[] GetComponentsInParent<T>(bool includeInactive = false) => _gameObject.GetComponentsInParent<T>(includeInactive);

		public void SendMessage(string methodName) => _gameObject.SendMessage(methodName);

		public void SendMessage(string methodName, object value) => _gameObject.SendMessage(methodName, value);

		public void SendMessage(string methodName, SendMessageOptions options) => _gameObject.SendMessage(methodName, options);

		public void SendMessage(string methodName, object value, SendMessageOptions options) => _gameObject.SendMessage(methodName, value, options);

		public void BroadcastMessage(string methodName) => _gameObject.BroadcastMessage(methodName);

		public void BroadcastMessage(string methodName, object parameter) => _gameObject.BroadcastMessage(methodName, parameter);

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
			=> _gameObject.BroadcastMessage(methodName, parameter, options);
	}
}
