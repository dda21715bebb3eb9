// Stand-in for UnityEngine.Transform (Unity engine): hierarchy (parent, children, siblings) and local/world
// position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition = Vector3.zero;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		internal Transform()
		{
		}

		public bool hasChanged { get; set; }

		public Transform parent
		{
			get => _parent;
			set => SetParent(value, true);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t._parent != null)
					t = t._parent;
				return t;
			}
		}

		public int childCount => _children.Count;

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= _children.Count)
				throw new UnityException("Transform child out of bounds");
			return _children[index];
		}

		public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (_parent == parent)
				return;
			for (Transform t = parent; t != null; t = t._parent)
				if (t == this)
				{
					Debug.LogError("Can't set the parent of a transform to itself or a child of it.");
					return;
				}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			GameObject oldRoot = root.gameObject;
			_parent?._children.Remove(this);
			_parent = parent;
			if (parent != null)
				parent._children.Add(this);
			else
			{
				_gameObject._scene = oldRoot._scene;
				_gameObject._isAsset = oldRoot._isAsset;
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
				_localScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
			}
			hasChanged = true;
			Engine.RefreshTree(_gameObject);
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current._children)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		internal bool PathEndsWith(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			Transform t = this;
			for (int i = parts.Length - 1; i >= 0; i--, t = t._parent)
				if (t == null || t.name != parts[i])
					return false;
			return !path.StartsWith("/") || t == null;
		}

		/// <summary>
		/// A root transform keeps its place in this stub, unlike Unity, which moves a root object
		/// among the scene's root objects.
		/// </summary>
		public void SetSiblingIndex(int index)
		{
			if (_parent == null)
				return;
			_parent._children.Remove(this);
			_parent._children.Insert(Math.Max(0, Math.Min(index, _parent._children.Count)), this);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);

		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public Vector3 localPosition
		{
			get => _localPosition;
			set
			{
				_localPosition = value;
				hasChanged = true;
			}
		}

		public Quaternion localRotation
		{
			get => _localRotation;
			set
			{
				_localRotation = value;
				hasChanged = true;
			}
		}

		public Vector3 localScale
		{
			get => _localScale;
			set
			{
				_localScale = value;
				hasChanged = true;
			}
		}

		public Vector3 position
		{
			get => _parent != null ? _parent.TransformPoint(_localPosition) : _localPosition;
			set => localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value;
		}

		public Quaternion rotation
		{
			get => _parent != null ? _parent.rotation * _localRotation : _localRotation;
			set => localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 lossyScale => _parent != null ? Vector3.Scale(_parent.lossyScale, _localScale) : _localScale;

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation(value);
		}

		/// <summary>
		/// right and up are read-only in this stub; Unity's Transform also lets both be set.
		/// </summary>
		public Vector3 right => rotation * Vector3.right;

		public Vector3 up => rotation * Vector3.up;

		/// <summary>A point in this transform's local space to world space.</summary>
		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
			return _parent != null ? _parent.TransformPoint(inParent) : inParent;
		}

		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

		/// <summary>A world point to this transform's local space.</summary>
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = _parent != null ? _parent.InverseTransformPoint(point) : point;
			Vector3 unrotated = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
			return new Vector3(Div(unrotated.x, _localScale.x), Div(unrotated.y, _localScale.y), Div(unrotated.z, _localScale.z));
		}

		public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);

		public void Translate(Vector3 translation, Space relativeTo)
			=> position += relativeTo == Space.World ? translation : TransformDirection(translation);

		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);

		public void Translate(Vector3 translation, Transform relativeTo)
			=> position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation;

		public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion delta = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
				localRotation = _localRotation * delta;
			else
				rotation = delta * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);

		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion delta = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self)
				localRotation = _localRotation * delta;
			else
				rotation = delta * rotation;
		}

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);

		public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);

		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(direction, worldUp);
		}

		private static float Div(float a, float b) => b == 0f ? 0f : a / b;
	}
}
