/*
 * Configures and starts the Appodeal SDK, then creates the video, interstitial and banner
 * providers up front, and the accessors return those cached instances. Native always returns null.
 * Auto-caching for video and interstitial follows the autopreload bit mask, while banners always
 * auto-cache.
 */
using Advertising.AppoD;
using Advertising.Interfaces;
using UnityEngine;

namespace Advertising.Controllers
{
	public class AppodealController : IAdvertiseController
	{
		private readonly AppodealListener _sdkListener;
		private IAdvertiseProvider _videoAd;
		private IAdvertiseProvider _interstitalAd;
		private IBannerProvider _bannerAd;

		private bool _autoPreloadVideo;
		private bool _autoPreloadInterstitial;

		public AppodealController(string key, int autopreload)
		{
			var gameObject = new GameObject();
			_sdkListener = gameObject.AddComponent<AppodealListener>();
			// Example: a mask with only the Interstitial bit set gives video auto-cache off and
			// interstitial auto-cache on.
			_autoPreloadVideo = (autopreload & Enums.AutoPreload.Video) > 0;
			_autoPreloadInterstitial = (autopreload & Enums.AutoPreload.Interstitial) > 0;

			AppodealAds.Unity.Api.Appodeal.setAutoCache(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO, _autoPreloadVideo);
			AppodealAds.Unity.Api.Appodeal.setAutoCache(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL, _autoPreloadInterstitial);
			AppodealAds.Unity.Api.Appodeal.setAutoCache(AppodealAds.Unity.Api.Appodeal.BANNER, true);
			AppodealAds.Unity.Api.Appodeal.setTabletBanners(true);
			AppodealAds.Unity.Api.Appodeal.setBannerAnimation(false);
			AppodealAds.Unity.Api.Appodeal.setBannerBackground(false);
			AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck();
			// The network named "yandex" is left out of mediation.
			AppodealAds.Unity.Api.Appodeal.disableNetwork("yandex");
			// Settings are applied before initialize, and the callbacks are registered right after
			// it. All three ad types are initialized whatever the mask says.
			AppodealAds.Unity.Api.Appodeal.initialize(key, AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO | AppodealAds.Unity.Api.Appodeal.INTERSTITIAL | AppodealAds.Unity.Api.Appodeal.BANNER);
			AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(_sdkListener);
			AppodealAds.Unity.Api.Appodeal.setInterstitialCallbacks(_sdkListener);
			Video();
			Interstitial();
			Banner();
		}

		public IAdvertiseProvider Video()
		{
			return _videoAd ?? (_videoAd = new AppodealRewardedVideoProvider(_sdkListener, _autoPreloadVideo));
		}

		public IAdvertiseProvider Interstitial()
		{
			return _interstitalAd ?? (_interstitalAd = new AppodealInterstitialProvider(_sdkListener, _autoPreloadInterstitial));
		}

		public IBannerProvider Banner()
		{
			return _bannerAd ?? (_bannerAd = new AppodealBannerProvider());
		}

		public INativeProvider Native()
		{
			return null;
		}
	}
}
