using AppodealAds.Unity.Api;

namespace Advertising.AppoD
{
	/// <summary>
	/// Appodeal interstitial; it takes the listener's interstitial hooks.
	/// </summary>
	public class AppodealInterstitialProvider : AppodealFullscreenProvider
	{
		public AppodealInterstitialProvider(AppodealListener listener, bool autopreload) : base(Appodeal.INTERSTITIAL, autopreload)
		{
			listener.OnInterstitialStateChange = OnStateChange;
			listener.OnInterstitialShowResult = OnShowResult;
		}
	}
}
