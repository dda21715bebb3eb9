using Survival.Controllers;
using Survival.Map;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace Installers
{
	/// <summary>
	/// The Map scene's own part, next to the installers every scene shares: its scene views (the
	/// event card, the boat island's pin, the panning map and its focus point), the locations, the
	/// event panel and reward window, the islands panel, the panning and the update announcement.
	/// </summary>
	public class MapInstaller : MonoInstaller
	{
		[SerializeField] private EventPanel _eventPanel;
		[SerializeField] private LocationView _boatIsland;
		[SerializeField] private MapPanView _panView;
		[SerializeField] private Dummy _dummy;

		public override void InstallBindings()
		{
			Container.BindInstance(_eventPanel);
			Container.Bind<LocationView>().WithId("BoatIsland").FromInstance(_boatIsland);
			Container.BindInstance(_panView);
			Container.BindInstance(_dummy);

			Container.Bind<ILocation>().WithId("BoatIsland").To<BoatLocationController>().AsSingle();
			Container.Bind<LocationFactory>().AsSingle();
			Container.Bind<EventPanelManager.Transitions>().AsSingle();
			Container.BindInterfacesAndSelfTo<EventPanelManager>().AsSingle();
			Container.Bind<EventRewardManager>().AsSingle();
			Container.BindInterfacesAndSelfTo<IslandsManager>().AsSingle();
			Container.BindInterfacesAndSelfTo<MapPanController>().AsSingle();
			Container.Bind<AnnounceManager.Transitions>().AsSingle();
			Container.Bind<AnnounceManager>().AsSingle();
			Container.Bind<UpdatesAnnounceManager>().AsSingle();
		}
	}
}
