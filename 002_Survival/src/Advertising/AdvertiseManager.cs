using Advertising.Controllers;
using Advertising.Enums;
using Advertising.Interfaces;

namespace Advertising
{
	/// <summary>
	/// Owns the ad backend of this platform: the in-house SDK in the Android player, Appodeal
	/// elsewhere. Both keep rewarded videos and interstitials loaded.
	/// </summary>
	public class AdvertiseManager
	{
		private const string APPODEAL_KEY = "survival-appodeal-key";
		private const int AUTOPRELOAD = AutoPreload.Video | AutoPreload.Interstitial;

		public IAdvertiseController Controller { get; }

		public AdvertiseManager()
		{
#if UNITY_ANDROID && !UNITY_EDITOR
			Controller = new AdSDKController(AUTOPRELOAD);
#else
			Controller = new AppodealController(APPODEAL_KEY, AUTOPRELOAD);
#endif
		}
	}
}
