using DefaultNamespace;

namespace Survival.Helpers
{
	/// <summary>
	/// Shows an interstitial when a window closes.
	/// </summary>
	public class InterstitialController
	{
		private const string PLACE = "windowclose";
		private readonly AdvertiseShow _advertise;

		public InterstitialController(AdvertiseShow advertise)
		{
			_advertise = advertise;
		}

		public void Show()
		{
			_advertise.ShowInterstitial(PLACE);
		}
	}
}
