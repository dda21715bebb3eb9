/*
 * Wraps the native ad object read from the proxy's nativeAd field and passes every call straight
 * through the bridge by method name, converting int, string and bool results.
 */
using Advertising.Interfaces;
using Extentons.Bridge;
using Extentons.NativeBridge;
using UnityEngine;

namespace Advertising.AdSDK
{
	public class AdSDKNativeProvider : INativeProvider
	{
		private readonly INativeBridge _bridge;

		public AdSDKNativeProvider(AndroidJavaObject proxy)
		{
			// Unlike the other providers, this reads a field instead of calling an init method, so
			// it takes whatever object the proxy holds at construction time.
			_bridge = new AndroidBridge(proxy.Get<AndroidJavaObject>("nativeAd"));
		}

		public void LoadMore()
		{
			_bridge.Invoke("loadMore");
		}

		public int Total()
		{
			return _bridge.Invoke<int>("getTotalCount");
		}

		public string GetCurrentJSON()
		{
			return _bridge.Invoke<string>("getCurrentJSON");
		}

		public int GetCurrentIndex()
		{
			return _bridge.Invoke<int>("getCurrentIndex");
		}

		/// <summary>
		/// The index is passed to the native side unchanged.
		/// </summary>
		public void SendClick(int index)
		{
			_bridge.Invoke("sendClick", index);
		}

		public void SendImpression(int index)
		{
			_bridge.Invoke("sendImpression", index);
		}

		public void Clean()
		{
			_bridge.Invoke("clean");
		}

		public bool IsPackageExists(string package)
		{
			return _bridge.Invoke<bool>("isPackageExists", package);
		}
	}
}
