using System;
using Advertising.Enums;

namespace Advertising.Interfaces
{
	/// <summary>
	/// A fullscreen ad (rewarded video or interstitial) of one ad backend.
	/// </summary>
	public interface IAdvertiseProvider
	{
		void Show(Action<Result> onShowResult);
		bool IsReady();
	}
}
