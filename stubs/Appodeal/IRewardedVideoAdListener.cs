// Stand-in for AppodealAds.Unity.Common.IRewardedVideoAdListener (Appodeal Unity plugin 2.x): the rewarded video callbacks.
namespace AppodealAds.Unity.Common
{
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded(bool precache);
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoFinished(double amount, string name);
		void onRewardedVideoClosed(bool finished);
	}
}
