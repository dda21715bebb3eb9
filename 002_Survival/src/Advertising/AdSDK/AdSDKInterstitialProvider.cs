/*
 * A fullscreen ad provider for the native object returned by initInterstitial, which takes its
 * state strings from the listener's interstitial callback.
 */
using Extentons.Bridge;
using UnityEngine;

namespace Advertising.AdSDK
{
	public class AdSDKInterstitialProvider : AdSDKFullscreenAdveriseProvider
	{
		public AdSDKInterstitialProvider(AndroidJavaObject proxy, AdSDKListener sdk, bool autopreload) : base(new AndroidBridge(proxy.Call<AndroidJavaObject>("initInterstitial")), sdk, autopreload)
		{
			sdk.OnInterstitalStateChange = ListenState;
		}
	}
}
