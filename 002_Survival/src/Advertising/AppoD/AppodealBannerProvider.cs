/*
 * Maps banner requests onto Appodeal's static banner calls. Only the two horizontal center
 * positions show anything, and the height is always reported as 0.
 */
using Advertising.Enums;
using Advertising.Interfaces;
using AppodealAds.Unity.Api;

namespace Advertising.AppoD
{
	public class AppodealBannerProvider : IBannerProvider
	{
		public void Show(BannerPosition position, int scene = 0)
		{
			switch (position)
			{
				case BannerPosition.HorizontalBottomCenter:
					Appodeal.show(Appodeal.BANNER_BOTTOM);
					break;
				case BannerPosition.HorizontalTopCenter:
					Appodeal.show(Appodeal.BANNER_TOP);
					break;
				case BannerPosition.VerticalLeftCenter:
					// Vertical positions do nothing and leave any banner already showing as it is.
					break;
				case BannerPosition.VerticalRightCenter:
					break;
			}
		}

		public void Hide()
		{
			Appodeal.hide(Appodeal.BANNER);
		}

		public void Destroy()
		{
			// Destroy only hides the banner, the same as Hide.
			Appodeal.hide(Appodeal.BANNER);
		}

		public int GetBannerHeight()
		{
			return 0;
		}
	}
}
