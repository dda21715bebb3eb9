using System;

namespace Acme.Interfaces
{
	/// <summary>
	/// An on-screen input that reports two axes to its listener.
	/// </summary>
	public interface IJoypad
	{
		void Listen(Action<float> x, Action<float> y);
		void Unlisten();
	}
}
