/*
 * Builds the GameOver scene's Zenject container and opens its first window once the container is
 * ready. InstallBindings declares the signals and binds the framework singletons and the vitals
 * and bank services. It then binds the Inspector-assigned views and settings together with their
 * window managers. Binding the installer itself under its interfaces makes Zenject call Initialize
 * after installation, and that is where the statistics window is fired.
 */
using Acme.Analytics;
using Acme.Cloud.DataService;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Acme.Market;
using Acme.Models.Localization;
using Containers.Controllers;
using DefaultNamespace;
using LoadLevelManager;
using LoadLevelManager.Signals;
using Spreadsheets.Stepables;
using Survival.Controllers;
using Survival.Models;
using Survival.GameOver;
using Survival.Signals;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace Installers
{
	/// <summary>
	/// The GameOver scene's own installer, next to StatisticInstaller and DublonsInstaller: the part of
	/// the framework its windows use (windows, saves, texts, analytics, scenes, the player record, the
	/// ads), its scene views, the statistics, respawn and boxes windows, and the bank they open (its
	/// vitals bar is attached only in the Game scene). The statistics window opens when the scene starts.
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
		[SerializeField] private GoodsList _goods;
		[SerializeField] private IAPsDataBase _iaps;

		public override void InstallBindings()
		{
			// Signals must be declared in this container before anything in it subscribes to them
			// or fires them.
			Container.DeclareSignal<OnBack>();
			Container.DeclareSignal<Pause>();
			Container.DeclareSignal<UnloadLevel>();
			Container.DeclareSignal<TestAdvSwitch>();
			Container.BindInterfacesAndSelfTo<WindowsController>().AsSingle();
			// Saved values in this scene are read from and written to PlayerPrefs.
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
			Container.BindInterfacesTo<Stepper>().AsSingle();

			Container.DeclareSignal<Consume>();
			Container.DeclareSignal<Damage>();
			// Three Status objects share one contract, so a consumer that injects a list of Status
			// gets Health, Hunger and Thirst in this order. SurvivalInstaller binds the same three
			// values.
			Container.Bind<Status>().FromInstance(new Status("Health", 100, 0f, 0f, 0.5f, 0.25f));
			Container.Bind<Status>().FromInstance(new Status("Hunger", 100, 300f, 6f));
			Container.Bind<Status>().FromInstance(new Status("Thirst", 100, 300f, 4f));
			Container.Bind<PlayerStatus>().AsSingle();
			Container.Bind<HealthManager>().AsSingle();
			Container.BindInstance(_goods);
			Container.BindInstance(_iaps);
			Container.Bind<BankManager>().AsSingle();
			Container.BindInterfacesAndSelfTo<RegularIAPsManager>().AsSingle();
			Container.Bind<RegularIAPsManager.Transitions>().AsSingle();
			Container.Bind<PurchaseDonePopupManager>().AsSingle();

			// Inspector-assigned views and settings are bound by instance, so anything injecting
			// these types receives these exact scene objects.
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
			// Without this binding Zenject would not call Initialize, and the statistics window
			// would never open. FromInstance(this) reuses the installer rather than creating
			// another one.
			Container.BindInterfacesTo<GameOverInstaller>().FromInstance(this);
		}

		public void Initialize()
		{
			// Resolving happens here, not in InstallBindings, because the container can only
			// resolve after every binding is installed.
			Container.Resolve<WindowsController>().Window<StatisticsWindowManager>().Fire();
		}
	}
}
