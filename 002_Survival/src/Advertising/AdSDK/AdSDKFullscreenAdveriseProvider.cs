/*
 * Runs the load and show state machine for one fullscreen native ad, using bridge commands out and
 * state strings in, which subclasses route into ListenState. READY and FAIL events set Ready or
 * NotReady and answer a pending preload callback. Show needs Ready, sets Idle, sends showAd and
 * starts a 5-second fail timer, while SHOWED or REWARD events start a success timer of 2 s or 0.01
 * s; whichever timer fires first reports to the show callback and clears it. In autopreload mode,
 * loading restarts 5 s after each show and 20 s after a failure. All coroutines run on the shared
 * listener MonoBehaviour.
 */
using System;
using System.Collections;
using Advertising.Enums;
using Advertising.Interfaces;
using Extentons.NativeBridge;
using UnityEngine;

namespace Advertising.AdSDK
{
	public class AdSDKFullscreenAdveriseProvider : IAdvertiseProvider
	{
		protected readonly INativeBridge _bridge;
		private AdState _currentState;
		private Action<Result> _preloadAction;
		private Action<Result> _onShowResult;
		private readonly bool _autopreload;
		private readonly AdSDKListener _sdk;

		public AdSDKFullscreenAdveriseProvider(INativeBridge bridge, AdSDKListener sdk, bool autopreload)
		{
			_bridge = bridge;
			_sdk = sdk;
			_autopreload = autopreload;
			// The state starts as Loading, so a manual Preload made before the first READY or FAIL
			// event is answered with GlobalError.
			_currentState = AdState.Loading;
		}

		/// <summary>
		/// Clearing _onShowResult after firing means only the first timer to finish reports a
		/// result; any later timer finds null and does nothing.
		/// </summary>
		private IEnumerator DismissTimer(float time)
		{
			yield return new WaitForSeconds(time);
			if (_onShowResult != null)
			{
				_onShowResult(Result.Success);
			}
			_onShowResult = null;
		}

		/// <summary>
		/// This is the fallback started by Show. Example: SHOWED arrives at 1 s, so success fires
		/// at 3 s, and this timer finds nothing left to report at 5 s.
		/// </summary>
		private IEnumerator FailTimer(float time)
		{
			yield return new WaitForSeconds(time);
			if (_onShowResult != null)
			{
				_onShowResult(Result.Fail);
			}
			_onShowResult = null;
		}

		private IEnumerator PreloadAfterShow()
		{
			yield return new WaitForSeconds(5f);
			_Preload();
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

			// Idle marks the ad as used up, so a second Show gets NoAdvertise and _Preload is
			// allowed to start a new load.
			_currentState = AdState.Idle;
			_onShowResult = onShowResult;
			_sdk.StartCoroutine(FailTimer(5f));
			if (_autopreload)
			{
				_sdk.StartCoroutine(PreloadAfterShow());
			}
			_bridge.Invoke("showAd");
		}

		public void Preload(Action<Result> onPreloadResult)
		{
			// Autopreload mode manages loading itself, so any manual preload request is refused
			// with GlobalError.
			if (_autopreload)
			{
				if (onPreloadResult != null)
				{
					onPreloadResult(Result.GlobalError);
				}
				return;
			}
			if (IsNotInternetConnection())
			{
				if (onPreloadResult != null)
				{
					onPreloadResult(Result.NoInternet);
				}
				return;
			}

			_preloadAction = onPreloadResult;
			_Preload();
		}

		private void _Preload()
		{
			// A second load is refused while one is running or a loaded ad is waiting; the pending
			// preload callback, if there is one, gets GlobalError and is dropped.
			if (_currentState == AdState.Loading || _currentState == AdState.Ready)
			{
				if (_preloadAction != null)
				{
                    _preloadAction(Result.GlobalError);
				}
                _preloadAction = null;
                return;
			}
			_currentState = AdState.Loading;
			_bridge.Invoke("preloadAd");
		}

		public bool IsReady()
		{
			return _currentState == AdState.Ready;
		}

		public AdState GetState()
		{
			return _currentState;
		}
		
		/// <summary>
		/// Any string other than the four handled here throws, so the native side must send only
		/// READY, FAIL, REWARD or SHOWED.
		/// </summary>
		protected void ListenState(string state)
		{
            switch (state)
            {
                case "READY":
                    SwitchState(AdState.Ready);
                    break;
                case "FAIL":
                    SwitchState(AdState.NotReady);
                    break;
                case "REWARD":
                    _sdk.StartCoroutine(DismissTimer(0.01f));
                    break;
                case "SHOWED":
                    _sdk.StartCoroutine(DismissTimer(2f));
                    break;
                default:
                    throw new InvalidOperationException("Check Listener");
            }
		}

		private void SwitchState(AdState state)
		{
			_currentState = state;
            // After a failure the autopreload retry waits 20 seconds, and Autopreload then reloads
            // only if the state is still NotReady.
            if (_currentState == AdState.NotReady && _autopreload)
			{
				_sdk.StartCoroutine(Autopreload());
			}

			if (_preloadAction == null)
			{
				return;
			}

			// The pending preload callback is answered once, with Success for Ready and Fail for
			// any other state, and then cleared.
			_preloadAction(_currentState == AdState.Ready ? Result.Success : Result.Fail);
			_preloadAction = null;
		}

		private IEnumerator Autopreload()
		{
			yield return new WaitForSeconds(20f);
			if (_currentState == AdState.NotReady)
			{
				_Preload();
			}
		}

		/// <summary>
		/// Only a network that cannot be reached at all blocks Preload; any reachable connection
		/// type is accepted.
		/// </summary>
		private static bool IsNotInternetConnection()
		{
			return Application.internetReachability == NetworkReachability.NotReachable;
		}
	}
}
