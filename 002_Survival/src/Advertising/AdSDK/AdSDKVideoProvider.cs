/*
 * A fullscreen ad provider for the native object returned by initVideo, which takes its state
 * strings from the listener's video callback.
 */
using Extentons.Bridge;
using UnityEngine;

namespace Advertising.AdSDK
{
	public class AdSDKVideoProvider : AdSDKFullscreenAdveriseProvider
	{
		public AdSDKVideoProvider(AndroidJavaObject proxy, AdSDKListener sdk, bool autopreload) : base(new AndroidBridge(proxy.Call<AndroidJavaObject>("initVideo")), sdk, autopreload)
		{
			sdk.OnVideoStateChange = ListenState;
		}
	}
}
