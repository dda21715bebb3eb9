// Stand-in for AppodealAds.Unity.Api.Appodeal (Appodeal Unity plugin 2.x static API): the ad network in test mode.
// No ad is ever real and nothing goes over the network: the initialized types are cached at once, the listeners
// hear of it on the next frame, and a shown ad reports on the next frame that it was shown, watched and closed.
using System;
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
	public class Appodeal
	{
		public const int NONE = 0;
		public const int INTERSTITIAL = 3;
		public const int BANNER = 4;
		public const int BANNER_BOTTOM = 8;
		public const int BANNER_TOP = 16;
		public const int REWARDED_VIDEO = 128;

		/// <summary>Stand-in only, for tests: while set, caching fails (onXFailedToLoad) and show finds nothing loaded.</summary>
		public static bool TestFailLoading;

		private const double RewardAmount = 1;
		private const string RewardName = "reward";
		private static readonly int[] Fullscreen = { REWARDED_VIDEO, INTERSTITIAL };

		private static int _initialized;
		private static int _loaded;
		private static int _autoCacheOff;
		private static int _shownBanner;
		private static bool _tabletBanners;
		private static bool _bannerAnimation = true;
		private static bool _bannerBackground = true;
		private static bool _locationPermissionCheck = true;
		private static readonly HashSet<string> DisabledNetworks = new HashSet<string>();
		private static IRewardedVideoAdListener _rewardedVideoListener;
		private static IInterstitialAdListener _interstitialListener;
		private static Callbacks _callbacks;

		public static void initialize(string appKey, int adTypes)
		{
			_initialized = adTypes;
			_loaded = NONE;
			_shownBanner = NONE;
			foreach (var type in Fullscreen)
			{
				if (Has(adTypes, type) && !Has(_autoCacheOff, type))
				{
					Load(type);
				}
			}
		}

		public static void setAutoCache(int adTypes, bool autoCache)
		{
			_autoCacheOff = autoCache ? _autoCacheOff & ~adTypes : _autoCacheOff | adTypes;
		}

		public static bool isLoaded(int adTypes)
		{
			if (Has(adTypes, BANNER))
			{
				return Has(_initialized, BANNER) && !TestFailLoading;
			}
			return adTypes != NONE && Has(_loaded, adTypes);
		}

		public static bool show(int adTypes)
		{
			foreach (var type in Fullscreen)
			{
				if (Has(adTypes, type))
				{
					return ShowFullscreen(type);
				}
			}
			if ((adTypes & (BANNER_BOTTOM | BANNER_TOP)) == 0 || !isLoaded(BANNER))
			{
				return false;
			}
			_shownBanner = adTypes & (BANNER_BOTTOM | BANNER_TOP);
			return true;
		}

		public static void hide(int adTypes)
		{
			if ((adTypes & (BANNER | BANNER_BOTTOM | BANNER_TOP)) != 0)
			{
				_shownBanner = NONE;
			}
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
		{
			_rewardedVideoListener = listener;
		}

		public static void setInterstitialCallbacks(IInterstitialAdListener listener)
		{
			_interstitialListener = listener;
		}

		public static void setTabletBanners(bool value)
		{
			_tabletBanners = value;
		}

		public static void setBannerAnimation(bool value)
		{
			_bannerAnimation = value;
		}

		public static void setBannerBackground(bool value)
		{
			_bannerBackground = value;
		}

		public static void disableLocationPermissionCheck()
		{
			_locationPermissionCheck = false;
		}

		public static void disableNetwork(string network)
		{
			DisabledNetworks.Add(network);
		}

		/// <summary>The app came back to the foreground; no ad is paused in test mode, so nothing resumes.</summary>
		public static void onResume()
		{
		}

		private static bool Has(int mask, int type)
		{
			return (mask & type) == type;
		}

		private static void Load(int type)
		{
			if (TestFailLoading)
			{
				_loaded &= ~type;
				Later(() =>
				{
					if (type == REWARDED_VIDEO)
					{
						_rewardedVideoListener?.onRewardedVideoFailedToLoad();
					}
					else
					{
						_interstitialListener?.onInterstitialFailedToLoad();
					}
				});
				return;
			}
			_loaded |= type;
			Later(() =>
			{
				if (type == REWARDED_VIDEO)
				{
					_rewardedVideoListener?.onRewardedVideoLoaded(false);
				}
				else
				{
					_interstitialListener?.onInterstitialLoaded(false);
				}
			});
		}

		private static bool ShowFullscreen(int type)
		{
			if (TestFailLoading || !Has(_initialized, type) || !Has(_loaded, type))
			{
				return false;
			}
			_loaded &= ~type;
			Later(() =>
			{
				if (type == REWARDED_VIDEO)
				{
					var listener = _rewardedVideoListener;
					listener?.onRewardedVideoShown();
					listener?.onRewardedVideoFinished(RewardAmount, RewardName);
					listener?.onRewardedVideoClosed(true);
				}
				else
				{
					var listener = _interstitialListener;
					listener?.onInterstitialShown();
					listener?.onInterstitialClosed();
				}
				// The next ad of the type is cached once this one is closed.
				if (!Has(_autoCacheOff, type))
				{
					Load(type);
				}
			});
			return true;
		}

		/// <summary>Runs the action on the next frame of the player loop, as the plugin's callbacks arrive.</summary>
		private static void Later(Action action)
		{
			if (_callbacks == null)
			{
				// First use, or the engine was reset: callbacks queued for the old world are dropped.
				var host = new GameObject("Appodeal callbacks");
				host.hideFlags = HideFlags.HideInHierarchy;
				UnityEngine.Object.DontDestroyOnLoad(host);
				_callbacks = host.AddComponent<Callbacks>();
			}
			_callbacks.Queue.Add(action);
		}

		private sealed class Callbacks : MonoBehaviour
		{
			public readonly List<Action> Queue = new List<Action>();

			private void Update()
			{
				// Actions queued while these run wait for the next frame.
				var due = Queue.ToArray();
				Queue.Clear();
				foreach (var action in due)
				{
					action();
				}
			}
		}
	}
}
