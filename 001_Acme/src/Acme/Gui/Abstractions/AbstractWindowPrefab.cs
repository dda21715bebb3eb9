using System;
using UnityEngine;

namespace Acme.Gui.Abstractions
{
	/// <summary>
	/// The view of a window: Show activates it and then lets its manager listen, Hide deactivates it
	/// and then reports back. ListenClose sets the generic close hook (the device back key), which
	/// WindowsController calls for the window on top.
	/// </summary>
	public abstract class AbstractWindowPrefab : MonoBehaviour
	{
		private Action _onClose;

		public virtual void Show(Action listen)
		{
			gameObject.SetActive(true);
			if (listen != null)
				listen();
		}

		public virtual void Hide(Action onComplete)
		{
			gameObject.SetActive(false);
			if (onComplete != null)
				onComplete();
		}

		public virtual void Unlisten()
		{
			_onClose = null;
		}

		protected void ListenClose(Action onClose)
		{
			_onClose = onClose;
		}

		/// <summary>
		/// Runs the close hook if one is set.
		/// </summary>
		internal void Close()
		{
			if (_onClose != null)
				_onClose();
		}
	}
}
