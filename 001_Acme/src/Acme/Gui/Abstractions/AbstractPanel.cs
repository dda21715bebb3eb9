using UnityEngine;

namespace Acme.Gui.Abstractions
{
	/// <summary>
	/// A panel view that a window places into one of its slots: Attach puts it under the slot and
	/// shows it, Detach hides it.
	/// </summary>
	public abstract class AbstractPanel : MonoBehaviour
	{
		public virtual void Attach(Transform parent)
		{
			transform.SetParent(parent, false);
			gameObject.SetActive(true);
		}

		public virtual void Detach()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// A panel that stops listening also stops the routines it runs (blinks, countdowns).
		/// </summary>
		public virtual void Unlisten()
		{
			StopAllCoroutines();
		}
	}
}
