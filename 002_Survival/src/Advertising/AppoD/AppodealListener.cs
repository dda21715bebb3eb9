/*
 * Receives Appodeal rewarded video and interstitial callbacks on one hidden game object that
 * survives scene loads, and turns them into AdState changes and show results. A finished load maps
 * to Ready and a failed load to NotReady, each passed only when the matching Action field is set.
 * A finished video reports Success; closing a video reports Fail, and closing an interstitial
 * reports Success. The shown, clicked and interstitial-shown callbacks do nothing.
 */
using System;
using Advertising.Enums;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace Advertising.AppoD
{
	public class AppodealListener : MonoBehaviour, IRewardedVideoAdListener, IInterstitialAdListener
	{
		private static AppodealListener _instanceSdk;
		public Action<AdState> OnVideoStateChange;
		public Action<Result> OnVideoShowResult;
		public Action<AdState> OnInterstitialStateChange;
		public Action<Result> OnInterstitialShowResult;

		/// <summary>
		/// The first instance becomes the singleton and persists across scenes; any later instance
		/// destroys its own game object.
		/// </summary>
		public void Awake()
		{
			if (_instanceSdk == null)
			{
				_instanceSdk = this;
				gameObject.name = "Appodeal";
				gameObject.hideFlags = HideFlags.HideInHierarchy;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}

		private void OnApplicationFocus(bool hasFocus)
		{
			if (hasFocus)
			{
				// Appodeal is told to resume every time the app regains focus.
				Appodeal.onResume();
			}
		}

		public void onRewardedVideoLoaded(bool precache)
		{
			if (OnVideoStateChange == null)
			{
				return;
			}

			OnVideoStateChange(AdState.Ready);
		}

		public void onRewardedVideoFailedToLoad()
		{
			if (OnVideoStateChange == null)
			{
				return;
			}

			OnVideoStateChange(AdState.NotReady);
		}

		public void onRewardedVideoShown()
		{
		}

		/// <summary>
		/// The reward amount and name are ignored. If a close follows, OnVideoShowResult receives
		/// Success first and then Fail.
		/// </summary>
		public void onRewardedVideoFinished(double amount, string name)
		{
			if (OnVideoShowResult == null)
			{
				return;
			}

			OnVideoShowResult(Result.Success);
		}

		/// <summary>
		/// The finished flag is ignored, so every close of a video reports Fail.
		/// </summary>
		public void onRewardedVideoClosed(bool finished)
		{
			if (OnVideoShowResult == null)
			{
				return;
			}

			OnVideoShowResult(Result.Fail);
		}

		public void onInterstitialLoaded(bool isPrecache)
		{
			if (OnInterstitialStateChange == null)
			{
				return;
			}

			OnInterstitialStateChange(AdState.Ready);
		}

		public void onInterstitialFailedToLoad()
		{
			if (OnInterstitialStateChange == null)
			{
				return;
			}

			OnInterstitialStateChange(AdState.NotReady);
		}

		public void onInterstitialShown()
		{
		}

		public void onInterstitialClosed()
		{
			if (OnInterstitialShowResult == null)
			{
				return;
			}

			OnInterstitialShowResult(Result.Success);
		}

		public void onInterstitialClicked()
		{
		}
	}
}
