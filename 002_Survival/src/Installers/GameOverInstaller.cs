using Acme.Analytics;
using Acme.Cloud.DataService;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Acme.Models.Localization;
using Containers.Controllers;
using DefaultNamespace;
using LoadLevelManager;
using LoadLevelManager.Signals;
using Survival.Controllers;
using Survival.GameOver;
using Survival.Signals;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace Installers
{
	/// <summary>
	/// The GameOver scene's own installer, next to StatisticInstaller and DublonsInstaller: the part of
	/// the framework its windows use (windows, saves, texts, analytics, scenes, the player record, the
	/// ads), its scene views, and the statistics, respawn and boxes windows. The statistics window opens
	/// when the scene starts.
	/// </summary>
	public class GameOverInstaller : MonoInstaller, IInitializable
	{
		[SerializeField] private Language _language;
		[SerializeField] private Items _items;
		[SerializeField] private StatisticsWindowView _statistics;
		[SerializeField] private RespawnWindowView _respawn;
		[SerializeField] private BoxesWindowView _boxes;
		[SerializeField] private BoxView _box;
		[SerializeField] private BoxesWindowManager.Settings _boxesSettings;

		public override void InstallBindings()
		{
			Container.DeclareSignal<OnBack>();
			Container.DeclareSignal<Pause>();
			Container.DeclareSignal<UnloadLevel>();
			Container.DeclareSignal<TestAdvSwitch>();
			Container.BindInterfacesAndSelfTo<WindowsController>().AsSingle();
			Container.Bind<IDataService>().To<PlayerPrefsDataService>().AsSingle();
			Container.Bind<AnalyticsManager>().AsSingle();
			Container.BindInstance(_language);
			Container.BindInterfacesAndSelfTo<LocalizationManager>().AsSingle();
			Container.Bind<LevelManager>().AsSingle();
			Container.BindInstance(_items);
			Container.Bind<ContainersFactory>().AsSingle();
			Container.Bind<PlayerManager>().AsSingle();
			Container.Bind<YesNoPopupManager>().AsSingle();
			Container.BindInstance(new AudioMixer());
			Container.Bind<AlertAttentionPopupManager>().AsSingle();
			Container.Bind<AdvertiseShow.Transitions>().AsSingle();
			Container.BindInterfacesAndSelfTo<AdvertiseShow>().AsSingle();

			Container.BindInstance(_statistics);
			Container.BindInstance(_respawn);
			Container.BindInstance(_boxes);
			Container.BindInstance(_box);
			Container.BindInstance(_boxesSettings);
			Container.Bind<StatisticsWindowManager.Transitions>().AsSingle();
			Container.Bind<StatisticsWindowManager>().AsSingle();
			Container.Bind<RespawnWindowManager.Transitions>().AsSingle();
			Container.Bind<RespawnWindowManager>().AsSingle();
			Container.Bind<BoxesWindowManager.Transitions>().AsSingle();
			Container.Bind<BoxesWindowManager>().AsSingle();
			Container.BindInterfacesTo<GameOverInstaller>().FromInstance(this);
		}

		public void Initialize()
		{
			Container.Resolve<WindowsController>().Window<StatisticsWindowManager>().Fire();
		}
	}
}
