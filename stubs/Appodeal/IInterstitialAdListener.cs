// Stand-in for AppodealAds.Unity.Common.IInterstitialAdListener (Appodeal Unity plugin 2.x): the interstitial callbacks
// the test-mode network makes (no ad is ever clicked).
namespace AppodealAds.Unity.Common
{
	public interface IInterstitialAdListener
	{
		void onInterstitialLoaded(bool isPrecache);
		void onInterstitialFailedToLoad();
		void onInterstitialShown();
		void onInterstitialClosed();
	}
}
