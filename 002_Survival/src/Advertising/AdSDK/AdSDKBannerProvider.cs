/*
 * Passes banner show, hide, destroy and height requests by method name to a native banner object,
 * which the constructor gets by calling initBanner on the supplied Java proxy.
 */
using Advertising.Enums;
using Advertising.Interfaces;
using Extentons.Bridge;
using Extentons.NativeBridge;
using UnityEngine;

namespace Advertising.AdSDK
{
	public class AdSDKBannerProvider : IBannerProvider
	{
		private readonly INativeBridge _bridge;

		public AdSDKBannerProvider(AndroidJavaObject proxy)
		{
			_bridge = new AndroidBridge(proxy.Call<AndroidJavaObject>("initBanner"));
		}

		public void Show(BannerPosition position, int scene = 0)
		{
			// The position goes across as its enum integer value, followed by the scene number.
			_bridge.Invoke("show", (int) position, scene);
		}

		public void Hide()
		{
			_bridge.Invoke("hide");
		}

		public void Destroy()
		{
			_bridge.Invoke("destroy");
		}

		public int GetBannerHeight()
		{
			return _bridge.Invoke<int>("getBannerHeightPX");
		}
	}
}
