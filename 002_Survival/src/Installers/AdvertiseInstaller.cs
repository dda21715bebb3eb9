using Acme.Market;
using Advertising;
using DefaultNamespace;
using Plugins.Extensions.CrossPromoModule;
using RalsaVel.Modules.CheckingPurchase;
using UnityEngine;
using Zenject;

namespace Installers
{
	/// <summary>
	/// The ProjectContext's installer for the app-wide services: the ad network and its splash, the
	/// store with its purchase check, and the cross-promo. Each keeps one object for the whole run.
	/// </summary>
	public class AdvertiseInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<AdvertiseManager>().AsSingle();

			// The splash waits hidden under the ProjectContext until an interstitial shows it.
			var splash = new GameObject("AdvertiseSplash").AddComponent<AdvertiseSplash>();
			splash.transform.SetParent(transform, false);
			splash.gameObject.SetActive(false);
			Container.BindInstance(splash);

			var checkPurchase = CheckPurchase.instance != null ? CheckPurchase.instance : new GameObject("CheckPurchase").AddComponent<CheckPurchase>();
			Container.BindInstance(checkPurchase);
			Container.Bind<MarketController>().AsSingle();

			if (CrossPromoManager.Instance == null)
			{
				new GameObject("CrossPromoManager").AddComponent<CrossPromoManager>();
			}
		}
	}
}
