using Acme.Gui;
using Acme.Gui.Interfaces;
using Survival.Controllers;
using Survival.Map;
using Survival.MapEvents;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace Installers
{
	/// <summary>
	/// The Map scene's own part, next to the installers every scene shares: its scene views (the
	/// event card, the boat island's pin, the panning map and its focus point), the locations, the
	/// event panel and reward window, the islands panel, the panning, the update announcement and the
	/// exit prompt.
	/// When the scene starts, the boat's pin and the card of the current journey go on the interface.
	/// </summary>
	public class MapInstaller : MonoInstaller, IInitializable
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
			Container.Bind<ExitFromGameManagerForMap>().AsSingle();
			Container.Bind<IInitializable>().FromInstance(this);
		}

		public void Initialize()
		{
			var layer = FindObjectOfType<UIHudInterface>().transform;
			var boat = (IPanel) Container.Resolve<LocationFactory>().Create("BoatIsland");
			boat.Attach(layer);
			boat.Listen();
			var card = Container.Resolve<EventPanelManager>();
			card.Attach(layer);
			card.Listen();
			card.Open(Container.Resolve<MapEventsManager>().CurrentEvent());
		}
	}
}
