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

		public void Enable()
		{
			IsPickable = true;
			gameObject.SetActive(true);
		}

		public void Disable()
		{
			IsPickable = false;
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
