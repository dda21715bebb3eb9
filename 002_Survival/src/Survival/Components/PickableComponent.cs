using System;
using UnityEngine;

namespace Survival.Components
{
	/// <summary>
	/// A thing in the world the player can pick up (uid of its pickable data). OnDestroy is
	/// raised when it is taken or disabled, for pooling.
	/// </summary>
	public class PickableComponent : MonoBehaviour
	{
		public string Uid;
		public bool Special;
		public bool IsPickable = true;

		public event Action OnDestroy = () => { };

		private int _layer = -1;
		private Transform _parent;

		/// <summary>
		/// Out again (from its pool): a caught one is back on its layer and under its parent.
		/// </summary>
		public void Enable()
		{
			IsPickable = true;
			if (_layer >= 0)
			{
				gameObject.layer = _layer;
				transform.SetParent(_parent, false);
			}
			_layer = -1;
			gameObject.SetActive(true);
		}

		/// <summary>
		/// Caught (by the hook, which carries it): no longer picked up or found on its layer.
		/// </summary>
		public void Disable()
		{
			IsPickable = false;
			if (_layer >= 0)
				return;
			_layer = gameObject.layer;
			_parent = transform.parent;
			gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		}

		/// <summary>
		/// Taken: hides the object (back to its pool).
		/// </summary>
		public void Destroy()
		{
			IsPickable = false;
			gameObject.SetActive(false);
		}

		private void OnDisable()
		{
			OnDestroy();
			OnDestroy = () => { };
		}
	}
}
