using AppodealAds.Unity.Api;

namespace Advertising.AppoD
{
	/// <summary>
	/// Appodeal rewarded video; it takes the listener's video hooks.
	/// </summary>
	public class AppodealRewardedVideoProvider : AppodealFullscreenProvider
	{
		public AppodealRewardedVideoProvider(AppodealListener listener, bool autopreload) : base(Appodeal.REWARDED_VIDEO, autopreload)
		{
			listener.OnVideoStateChange = OnStateChange;
			listener.OnVideoShowResult = OnShowResult;
		}
	}
}
