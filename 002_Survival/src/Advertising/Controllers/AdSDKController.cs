/*
 * Builds the ad providers for the native SDK. It creates the listener game object, reads the proxy
 * field from the current Unity Android activity and creates one provider per ad type on first
 * request, all sharing that proxy and listener. The autopreload bit mask picks which fullscreen
 * providers are created right away with autopreload on.
 */
using Advertising.AdSDK;
using Advertising.Interfaces;
using Extentons.Utils;
using UnityEngine;

namespace Advertising.Controllers
{
	public class AdSDKController : IAdvertiseController
	{
		private readonly AdSDKListener _sdkListener;
		private readonly AndroidJavaObject _proxy;
		private IAdvertiseProvider _videoAd;
		private IAdvertiseProvider _interstitalAd;
		private IBannerProvider _bannerAd;
		private INativeProvider _nativeAd;

		private bool _autoPreloadVideo;
		private bool _autoPreloadInterstitial;

		public AdSDKController(int autopreload)
		{
			var gameObject = new GameObject();
			_sdkListener = gameObject.AddComponent<AdSDKListener>();

			var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var activity = player.GetStatic<AndroidJavaObject>("currentActivity");
			_proxy = activity.Get<AndroidJavaObject>("proxy");

			new CrashHandler(_sdkListener);

			// Each flag is set before its provider is built, because the provider copies the flag
			// at construction. Example: a mask with only the Video bit creates the video provider
			// now with autopreload, and Interstitial() later builds one without it.
			if ((autopreload & Enums.AutoPreload.Video) > 0)
			{
				_autoPreloadVideo = true;
				Video();
			}
			if ((autopreload & Enums.AutoPreload.Interstitial) > 0)
			{
				_autoPreloadInterstitial = true;
				Interstitial();
			}
		}

		public IAdvertiseProvider Video()
		{
			// The provider is created once and cached; later calls return the same instance.
			return _videoAd ?? (_videoAd = new AdSDKVideoProvider(_proxy, _sdkListener, _autoPreloadVideo));
		}

		public IAdvertiseProvider Interstitial()
		{
			return _interstitalAd ?? (_interstitalAd = new AdSDKInterstitialProvider(_proxy, _sdkListener, _autoPreloadInterstitial));
		}

		public IBannerProvider Banner()
		{
			return _bannerAd ?? (_bannerAd = new AdSDKBannerProvider(_proxy));
		}

		public INativeProvider Native()
		{
			return _nativeAd ?? (_nativeAd = new AdSDKNativeProvider(_proxy));
		}

		public void showAppwall(string title)
		{
			// Calls a static Java method of the proxy object's class.
			_proxy.CallStatic("showAppwall", title);
		}
	}
}
