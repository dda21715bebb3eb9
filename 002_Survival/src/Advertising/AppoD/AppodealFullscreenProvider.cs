using System;
using Advertising.Enums;
using Advertising.Interfaces;
using AppodealAds.Unity.Api;

namespace Advertising.AppoD
{
	/// <summary>
	/// A fullscreen Appodeal ad of one type. The listener reports load states and show results; a
	/// show passes on only its first result, as Appodeal reports a finished video and then its close.
	/// </summary>
	public abstract class AppodealFullscreenProvider : IAdvertiseProvider
	{
		private readonly int _adType;
		private readonly bool _autopreload;
		private AdState _currentState;
		private Action<Result> _onShowResult;

		protected AppodealFullscreenProvider(int adType, bool autopreload)
		{
			_adType = adType;
			_autopreload = autopreload;
			// An ad cached while the SDK started, before the listener was attached, is ready already.
			_currentState = Appodeal.isLoaded(_adType) ? AdState.Ready : _autopreload ? AdState.Loading : AdState.NotReady;
		}

		public void Show(Action<Result> onShowResult)
		{
			if (_currentState != AdState.Ready)
			{
				if (onShowResult != null)
				{
					onShowResult(Result.NoAdvertise);
				}
				return;
			}

			_currentState = _autopreload ? AdState.Loading : AdState.Idle;
			_onShowResult = onShowResult;
			if (!Appodeal.show(_adType))
			{
				OnShowResult(Result.Fail);
			}
		}

		public bool IsReady()
		{
			return _currentState == AdState.Ready;
		}

		protected void OnStateChange(AdState state)
		{
			_currentState = state;
		}

		protected void OnShowResult(Result result)
		{
			if (_onShowResult == null)
			{
				return;
			}

			var onShowResult = _onShowResult;
			_onShowResult = null;
			onShowResult(result);
		}
	}
}
