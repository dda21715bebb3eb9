using UnityEngine;

namespace Acme.Gui.Interfaces
{
	/// <summary>
	/// A part of a window, found by its Uid, that the window attaches under one of its slots.
	/// </summary>
	public interface IPanel
	{
		string Uid { get; }
		void Attach(Transform parent);
		void Detach();
		void Listen();
		void Unlisten();
	}
}
