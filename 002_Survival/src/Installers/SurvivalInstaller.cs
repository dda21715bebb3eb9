/*
 * Builds the Game scene's Zenject container. InstallBindings runs the framework bindings, then
 * InstallModel, InstallWindows, InstallWorld and InstallGame, and ends with the ad services.
 * Inspector-assigned data assets and settings are bound as instances; most managers are lazy
 * singletons made on first request, and a few are NonLazy. Many managers are bound again under a
 * shared interface (IBackpack, IStepable, ICrafting, IHud) or an IStorage id, so consumers can
 * inject every implementation as a list. The installer binds itself as IInitializable to open the
 * HUD, and turns Unity's quit and pause callbacks into OnQuit and the Pause signal.
 */
using System;
using Acme.AbTest;
using Acme.Analytics;
using Acme.Cloud.DataService;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Joys;
using Acme.Localization.Controllers;
using Acme.Localization.Signals;
using Acme.Models.Localization;
using Acme.Utils;
using DefaultNamespace;
using LoadLevelManager;
using LoadLevelManager.Signals;
using Other;
using Setting.Models;
using Spreadsheets.Stepables;
using Acme.Market;
using Construct.Model;
using DamageSystem;
using DamageSystem.HelthBar;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Islands;
using DefaultNamespace.Survival.Islands.Data;
using DefaultNamespace.Survival.Islands.View.Windows.Managers;
using Containers;
using Containers.Controllers;
using DefaultNamespace.Markers;
using InteractableInterface.Signals;
using InteractableTutorial;
using Markers.Signals;
using Quests;
using Push.Local;
using Quests.Signals;
using Stories.Signals.StoriesSignals;
using Survival.Ai.Vehicles;
using Survival.Ai;
using Survival.Components;
using Survival.Controllers;
using Survival.Drag;
using Survival.Map;
using Survival.MapEvents;
using Survival.Models;
using Survival.Signals;
using Survival.Ux;
using Survival.Views;
using Survival.Weapon.Models;
using Survival.Interfaces;
using Survival.Views.Other;
using Survival.Widgets;
using Survival.Windows;
using Survival.Windows.Panels;
using Acme.Gui.Interfaces;
using Things.Models;
using Survival.Helpers;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace Installers
{
	/// <summary>
	/// The Game scene's main installer. OnQuit is fired when the application quits (the save
	/// listens to it), Pause when it is sent to the background and brought back.
	/// </summary>
	public class SurvivalInstaller : MonoInstaller, IInitializable
	{
		/// <summary>
		/// Static, so listeners subscribe without a reference to the installer. It is raised only
		/// by OnApplicationQuit, and the null check there means having no listeners is fine.
		/// </summary>
		public static event Action OnQuit;

		/// <summary>
		/// Scene-assigned assets and settings. Each is bound below by instance under its own type,
		/// so anything injecting that type gets this object.
		/// </summary>
		[SerializeField] private Language _language;
		[SerializeField] private JoysPlayerSettings _joys;

		[SerializeField] private Items _items;
		[SerializeField] private Constructions _constructions;
		[SerializeField] private Stations _stations;
		[SerializeField] private StartIngridients _startIngridients;
		[SerializeField] private ItemGenerator _itemGenerator;
		[SerializeField] private Pickables _pickables;
		[SerializeField] private ChristmasGifts _christmasGifts;
		[SerializeField] private ArmsData _armsData;
		[SerializeField] private WeaponModels _weaponModels;
		[SerializeField] private EventParams _eventParams;
		[SerializeField] private QuestsDataBase _quests;
		[SerializeField] private GoodsList _goods;
		[SerializeField] private IAPsDataBase _iaps;
		[SerializeField] private GameSettings _gameSettings;
		[SerializeField] private MovementControllerSettings _movementSettings;
		[SerializeField] private ExtendableBackpackSettings _backpackSettings;
		[SerializeField] private DropContainers _dropContainers;
		[SerializeField] private Movement _player;
		[SerializeField] private BuilderPreview _builderPreview;

		[SerializeField] private EnemyModels _enemyModels;
		[SerializeField] private UIModelEnemy _enemyPrefabs;
		[SerializeField] private EnemyOnIslands _enemyOnIslands;
		[SerializeField] private IslandsEnvironmentObjects _islandsEnvironment;
		[SerializeField] private IslandPrefabs _islandPrefabs;
		[SerializeField] private TrashPrefabs _trashPrefabs;
		[SerializeField] private IslandRequired _islandRequired;
		/// <summary>
		/// These settings objects start from their defaults through the initializers and are then
		/// overwritten by whatever the Inspector serialized.
		/// </summary>
		[SerializeField] private PickableSpawner.Settings _pickableSpawner = new PickableSpawner.Settings();
		[SerializeField] private FloatingItemsManager.Settings _floatingItems = new FloatingItemsManager.Settings();
		[SerializeField] private MapEvents _mapEvents;
		[SerializeField] private LocalPushManager.Settings _localPush = new LocalPushManager.Settings();

		[SerializeField] private Survival.Controllers.Windows.ProcessesSettings _processes;
		[SerializeField] private Survival.Drawers.ArmsDrawer _armsDrawer;
		/// <summary>
		/// Each activity's ray cast starts limited to a single named layer (Item, Station,
		/// DropContainer or Default); LayerMask.GetMask turns the name into the matching bit.
		/// </summary>
		[SerializeField] private Survival.Activities.Pickup.Settings _pickup = new Survival.Activities.Pickup.Settings { RayCastLayer = LayerMask.GetMask("Item") };
		[SerializeField] private Survival.Activities.Station.Settings _station = new Survival.Activities.Station.Settings { RayCastLayer = LayerMask.GetMask("Station") };
		[SerializeField] private Survival.Activities.PickupContainer.Settings _pickupContainer = new Survival.Activities.PickupContainer.Settings { RayCastLayer = LayerMask.GetMask("DropContainer") };
		[SerializeField] private Survival.Activities.Boat.Settings _boat = new Survival.Activities.Boat.Settings { RayCastLayer = LayerMask.GetMask("Default") };

		public override void InstallBindings()
		{
			// Acme framework: windows, saves, texts, analytics, A/B test, timers, scenes, inputs, stepping.
			Container.DeclareSignal<OnBack>();
			// Pause is fired from OnApplicationPause below, so it must be declared here before
			// anything resolves it.
			Container.DeclareSignal<Pause>();
			Container.DeclareSignal<UnloadLevel>();
			Container.DeclareSignal<EndGameTimer>();
			Container.DeclareSignal<LocalizationSignal.OnLanguageChanged>();
			Container.BindInterfacesAndSelfTo<WindowsController>().AsSingle();
			// All saves in this scene go to PlayerPrefs through this binding.
			Container.Bind<IDataService>().To<PlayerPrefsDataService>().AsSingle();
			Container.Bind<AnalyticsManager>().AsSingle();
			Container.BindInstance(_language);
			Container.BindInterfacesAndSelfTo<LocalizationManager>().AsSingle();
			Container.Bind<AbTestManager>().AsSingle();
			// GameTimer is also registered under the interfaces it implements, so Zenject runs
			// whichever of its hooks it manages, such as IInitializable or ITickable.
			Container.BindInterfacesAndSelfTo<GameTimer>().AsSingle();
			Container.Bind<LevelManager>().AsSingle();
			Container.BindInstance(_joys);
			// A new GameObject named UnityHelper is created while installing and its component is
			// bound, so each install of this scene adds exactly one such object.
			Container.BindInstance(new GameObject("UnityHelper").AddComponent<UnityHelper>());
			Container.BindInterfacesTo<Stepper>().AsSingle();

			// Zenject resolves after all bindings are in, so the order of these calls matters only
			// for the order of items in lists of a shared contract, such as Status or IActivity.
			InstallModel();
			InstallWindows();
			InstallWorld();
			InstallGame();

			// Ads: AdvertiseShow over the app-wide AdvertiseManager (AdvertiseInstaller),
			// its attention popup and the audio mixer whose volume it sets; interstitials on window close.
			Container.DeclareSignal<TestAdvSwitch>();
			Container.BindInstance(new AudioMixer());
			Container.Bind<AlertAttentionPopupManager>().AsSingle();
			Container.Bind<AdvertiseShow.Transitions>().AsSingle();
			Container.BindInterfacesAndSelfTo<AdvertiseShow>().AsSingle();
			// Lazy: the interstitial controller is created only when something first resolves it.
			Container.Bind<InterstitialController>().AsSingle();
		}

		/// <summary>
		/// Views: the managers of the windows and of their panels; their views are
		/// bound by PrefabsInstaller. Bound on demand: a window's manager is made when it first opens.
		/// </summary>
		private void InstallWindows()
		{
			Container.DeclareSignal<ClothDragRelease.PutCloth>();
			// GameSettings is bound here rather than with the data bases in InstallModel; binding
			// order does not affect resolution.
			Container.BindInstance(_gameSettings);

			// Popups.
			Container.Bind<AlertPopupManager>().AsSingle();
			Container.Bind<YesNoPopupManager>().AsSingle();
			Container.Bind<PurchaseDonePopupManager>().AsSingle();
			Container.Bind<NotEnoughSpacePopupManager>().AsSingle();
			Container.Bind<BackpackInfoManager>().AsSingle();
			Container.Bind<HpAlertManager>().AsSingle();
			// Nested Transitions classes are bound as their own singletons next to their managers,
			// so each type resolves to one shared object.
			Container.Bind<HpAlertManager.Transitions>().AsSingle();
			Container.Bind<PauseManager>().AsSingle();
			Container.Bind<ExitFromGameManager>().AsSingle();

			// The backpack window and its panels.
			Container.Bind<BackpackManager>().AsSingle();
			Container.Bind<BackpackManager.Transitions>().AsSingle();
			// Made at the start: it grows the backpack when a popup sells a step (InventoryNext).
			Container.Bind<DragInventoryManagerExtendable>().AsSingle().NonLazy();
			Container.Bind<DragInventoryManagerExtendable.Transitions>().AsSingle();
			// FromMethod resolves the concrete singleton, so IBackpack yields the same object as
			// DragInventoryManagerExtendable, not a new one. The six IBackpack bindings in this
			// method let a consumer inject List<IBackpack> and reach every storage panel.
			Container.Bind<IBackpack>().FromMethod(c => Container.Resolve<DragInventoryManagerExtendable>());
			Container.BindInterfacesAndSelfTo<InventoryInfoManagerNEW>().AsSingle();
			Container.Bind<InventoryInfoManagerNEW.Transitions>().AsSingle();
			Container.Bind<Survival.Windows.Panels.DropContainerManager>().AsSingle();
			Container.Bind<Survival.Windows.Panels.DropContainerManager.Transitions>().AsSingle();
			// Fully qualified because a different DropContainerManager, in Survival.Controllers,
			// is bound in InstallGame.
			Container.Bind<IBackpack>().FromMethod(c => Container.Resolve<Survival.Windows.Panels.DropContainerManager>());
			Container.Bind<DropContainerManagerClosed>().AsSingle();
			Container.Bind<DropContainerManagerClosed.Transitions>().AsSingle();
			Container.Bind<IBackpack>().FromMethod(c => Container.Resolve<DropContainerManagerClosed>());
			Container.Bind<ChestManager>().AsSingle();
			Container.Bind<ChestManager.Transitions>().AsSingle();
			Container.Bind<IBackpack>().FromMethod(c => Container.Resolve<ChestManager>());
			Container.Bind<ChristmasManager>().AsSingle();
			Container.Bind<ChristmasManager.Transitions>().AsSingle();
			Container.Bind<IBackpack>().FromMethod(c => Container.Resolve<ChristmasManager>());
			Container.Bind<ManufactureManager>().AsSingle();
			Container.Bind<ManufactureManager.Transitions>().AsSingle();
			Container.Bind<IBackpack>().FromMethod(c => Container.Resolve<ManufactureManager>());
			// The station panels and the craft timer step each frame while shown.
			Container.Bind<IStepable>().FromMethod(c => Container.Resolve<ManufactureManager>());
			Container.Bind<IStepable>().FromMethod(c => Container.Resolve<ChestManager>());
			// CraftInfoManager is bound further down. This still works because the method runs
			// only when an IStepable list is resolved, after all bindings exist.
			Container.Bind<IStepable>().FromMethod(c => Container.Resolve<CraftInfoManager>());
			Container.Bind<DublonChestOpenManager>().AsSingle();
			Container.Bind<DublonChestOpenManager.Transitions>().AsSingle();

			// The crafting window and its panels.
			Container.Bind<CraftingManager>().AsSingle();
			Container.Bind<RecipesManager>().AsSingle();
			// RecipesManager and CraftInfoManager form the ICrafting list, in this order.
			Container.Bind<ICrafting>().FromMethod(c => Container.Resolve<RecipesManager>());
			Container.Bind<CraftInfoManager>().AsSingle();
			Container.Bind<ICrafting>().FromMethod(c => Container.Resolve<CraftInfoManager>());

			// The shop window and its panel.
			Container.Bind<BankManager>().AsSingle();
			// Also bound under its interfaces, so any Zenject hook it implements is run; its
			// Transitions is bound separately below.
			Container.BindInterfacesAndSelfTo<RegularIAPsManager>().AsSingle();
			Container.Bind<RegularIAPsManager.Transitions>().AsSingle();

			// The HUD and its panels.
			Container.BindInterfacesAndSelfTo<ChangeNamePopupManager>().AsSingle();
			// HealthManager is bound here and in GameOverInstaller, and each scene's container
			// holds its own instance.
			Container.BindInterfacesAndSelfTo<HealthManager>().AsSingle();
			Container.Bind<HudBeltManager>().AsSingle();
			// HudBeltManager, HudDamageManager, ConsoleManager, HudFishingBobber and the message
			// panel form the IHud list in that order.
			Container.Bind<IHud>().FromMethod(c => Container.Resolve<HudBeltManager>());
			Container.Bind<HudDamageManager>().AsSingle();
			Container.Bind<IHud>().FromMethod(c => Container.Resolve<HudDamageManager>());
			Container.Bind<ConsoleManager>().AsSingle();
			Container.Bind<IHud>().FromMethod(c => Container.Resolve<ConsoleManager>());
			Container.Bind<HudFishingBobber>().AsSingle();
			Container.Bind<IHud>().FromMethod(c => Container.Resolve<HudFishingBobber>());
			// The message panel has no binding in this installer. A binding for it must exist in
			// the same container before an IHud list is resolved, or resolution fails.
			Container.Bind<IHud>().FromMethod(c => Container.Resolve<Survival.Views.Panels.UIHudMessagePanel>());
			Container.BindInterfacesAndSelfTo<HudControlsManager>().AsSingle();
			Container.Bind<HudControlsManager.Transitions>().AsSingle();
			Container.BindInterfacesAndSelfTo<EnemyNotificationSystem.Static.StaticENSManager>().AsSingle();
			Container.BindInterfacesAndSelfTo<LowStatusManager>().AsSingle();
			Container.Bind<LowStatusManager.Transitions>().AsSingle();
		}

		/// <summary>
		/// The game's model: data bases, the player's storages and vitals, the raft, quests, markers
		/// and the signals they fire.
		/// </summary>
		private void InstallModel()
		{
			// The HUD opens first (Initialize below), as the scene shows it: its tutorial view counts the
			// launches before this one. HudPanelManager then loads the save, before the managers that read
			// the player and before the world's first enemies come.
			Container.Bind<IInitializable>().FromInstance(this);
			Container.BindInterfacesAndSelfTo<HudPanelManager>().AsSingle();

			// Signals.
			Container.DeclareSignal<AddItem>();
			// A signal must be declared in the container before it is fired or subscribed to, so
			// this list gathers the game's signals in one place.
			Container.DeclareSignal<AddItemMessage>();
			Container.DeclareSignal<AddExpirience>();
			Container.DeclareSignal<AddMessage>();
			Container.DeclareSignal<AddSpecialItem>();
			Container.DeclareSignal<RemoveSpecialItem>();
			Container.DeclareSignal<TestSpawnPickable>();
			Container.DeclareSignal<ItemCrafted>();
			Container.DeclareSignal<Consume>();
			Container.DeclareSignal<CollectItems>();
			Container.DeclareSignal<HideBeltBar>();
			Container.DeclareSignal<Swimming>();
			Container.DeclareSignal<ScreenStateChange>();
			Container.DeclareSignal<EventMessage>();
			Container.DeclareSignal<ScreenMessage>();
			Container.DeclareSignal<BackpackClose>();
			Container.DeclareSignal<InventoryNext>();
			Container.DeclareSignal<LowStatusSignal>();
			Container.DeclareSignal<Damage>();
			Container.DeclareSignal<DamageWithPosition>();
			Container.DeclareSignal<PlayerLookAt>();
			Container.DeclareSignal<ResetBuilding>();
			Container.DeclareSignal<FindConstructionPlace>();
			Container.DeclareSignal<BuildComplete>();
			Container.DeclareSignal<RecipeSelect>();
			Container.DeclareSignal<RemoveDropContainer>();
			Container.DeclareSignal<OpenDropContainer>();
			Container.DeclareSignal<RenewSpawnFloatingItems>();
			Container.DeclareSignal<OnInterfaceInitialized>();
			Container.DeclareSignal<GetPickable>();
			Container.DeclareSignal<DoPickup>();
			Container.DeclareSignal<EnemyActionDone>();
			Container.DeclareSignal<TutorialStepDone>();
			Container.DeclareSignal<TutorialDone>();
			Container.DeclareSignal<TutorialQuestStart>();
			Container.DeclareSignal<ShowTextMessage>();
			Container.DeclareSignal<HideTextMessage>();
			Container.DeclareSignal<QuestAwake>();
			Container.DeclareSignal<QuestDone>();
			Container.DeclareSignal<Story>();
			Container.DeclareSignal<ListenMarker>();
			Container.DeclareSignal<UnlistenMarker>();
			Container.DeclareSignal<UpdateInterfaceTree>();
			Container.DeclareSignal<MapSignals.ZoomIn>();
			Container.DeclareSignal<MapSignals.Misclick>();
			Container.DeclareSignal<VehicleArrivedToPoint>();
			Container.DeclareSignal<VehiclePause>();
			Container.DeclareSignal<VehicleDestroy>();
			// Bound as plain singletons rather than declared as signals.
			Container.Bind<QuestSignals>().AsSingle();
			Container.Bind<TextMessageSignals>().AsSingle();

			// Data bases.
			Container.BindInstance(_items);
			// Each data asset is bound under its own type; a second binding of the same type would
			// make single injection ambiguous.
			Container.BindInstance(_constructions);
			Container.BindInstance(_stations);
			Container.BindInstance(_startIngridients);
			Container.BindInstance(_itemGenerator);
			Container.BindInstance(_pickables);
			Container.BindInstance(_christmasGifts);
			Container.BindInstance(_armsData);
			Container.BindInstance(_weaponModels);
			Container.BindInstance(_eventParams);
			Container.BindInstance(_quests);
			Container.BindInstance(_goods);
			Container.BindInstance(_iaps);
			Container.BindInstance(_backpackSettings);
			Container.BindInstance(_dropContainers);

			// The player's storages: backpack and belt (the inventory pile), worn clothes and accessories.
			Container.Bind<ContainersFactory>().AsSingle();
			// StackContainer supplies the uid and size constants used for the backpack and belt
			// storages below.
			Container.Bind<StackContainer>().AsSingle();
			// With no AsSingle, each request for an id calls ContainersFactory.Container(uid,
			// size) again, and whether that returns one shared container per uid is up to the
			// factory. Consumers pick a storage by its id, such as "backpack".
			Container.Bind<IStorage>().WithId("backpack").FromMethod(c => Container.Resolve<ContainersFactory>().Container(StackContainer.BackpackUid, StackContainer.BackpackSize));
			Container.Bind<IStorage>().WithId("belt").FromMethod(c => Container.Resolve<ContainersFactory>().Container(StackContainer.BeltUid, StackContainer.BeltSize));
			// Equipment and accessories use literal uids and sizes (4 and 2), where the backpack
			// and belt take StackContainer's constants.
			Container.Bind<IStorage>().WithId("equipment").FromMethod(c => Container.Resolve<ContainersFactory>().Container("Equipment", 4));
			Container.Bind<IStorage>().WithId("accessories").FromMethod(c => Container.Resolve<ContainersFactory>().Container("Accessories", 2));
			// Built from the "belt" storage, so it depends on that id binding and is created anew
			// on each resolve.
			Container.Bind<CellContainer>().FromMethod(c => Container.Resolve<ContainersFactory>().Cell(Container.ResolveId<IStorage>("belt")));
			Container.Bind<PlayerManager>().AsSingle();
			Container.Bind<Consumator>().AsSingle();
			Container.Bind<SelectionManager>().AsSingle();
			Container.Bind<PickablesManager>().AsSingle();
			Container.Bind<InventoryObserver.Transitions>().AsSingle();
			Container.BindInterfacesAndSelfTo<InventoryObserver>().AsSingle();

			// The player's vitals and the world clock.
			Container.Bind<Status>().FromInstance(new Status("Health", 100, 0f, 0f, 0.5f, 0.25f));
			// Health, Hunger and Thirst share the Status contract, so a consumer injects them
			// together as a list in this order.
			Container.Bind<Status>().FromInstance(new Status("Hunger", 100, 300f, 6f));
			Container.Bind<Status>().FromInstance(new Status("Thirst", 100, 300f, 4f));
			// PlayerStatus and WorldTimeManager also register their interfaces, so Zenject runs
			// any initialize or tick hooks they have.
			Container.BindInterfacesAndSelfTo<PlayerStatus>().AsSingle();
			Container.BindInterfacesAndSelfTo<WorldTimeManager>().AsSingle();
			// The scene's player Movement component, bound by instance.
			Container.BindInstance(_player);
			Container.BindInstance(_movementSettings);
			Container.BindInterfacesAndSelfTo<MovementController>().AsSingle();

			// The raft.
			Container.Bind<Coordinates>().AsSingle();
			// Coordinates, Builder, Building and HorizontalPlane each resolve to one shared
			// instance, made on first request.
			Container.Bind<Builder>().AsSingle();
			Container.Bind<Building>().AsSingle();
			Container.Bind<HorizontalPlane>().AsSingle();

			// Quests, tutorial and markers.
			Container.Bind<QuestManager>().AsSingle();
			Container.Bind<InteractableTutorialManager>().AsSingle();
			// NonLazy: created when the container starts even if nothing requests it, unlike the
			// lazy singletons around it.
			Container.Bind<TutorialManager>().AsSingle().NonLazy();
			// HudMarkerManager is likewise created at container start.
			Container.Bind<HudMarkerManager>().AsSingle().NonLazy();
		}

		/// <summary>
		/// The world: enemies (the shark, the zombies and their rafts) with their health bars and
		/// damage, the player's death, the islands, floating pickups, resource nodes, the tools' sound
		/// channel, and the map events and pushes (the Map scene's own classes: MapInstaller).
		/// </summary>
		private void InstallWorld()
		{
			Container.DeclareSignal<EnemyCreate>();
			Container.DeclareSignal<EnemyDestroy>();
			Container.DeclareSignal<OnPickupDropContainer>();
			Container.DeclareSignal<VehicleManagement>();
			// These static calls are made during installation, before anything is resolved.
			// Whatever they fill from the prefab assets is therefore ready before the enemy and
			// island factories are first created.
			WorldPrefabs.FillEnemies(_enemyPrefabs);
			WorldPrefabs.FillIslands(_islandPrefabs, _islandsEnvironment, _trashPrefabs);
			Container.BindInstance(_enemyModels);
			Container.BindInstance(_enemyPrefabs);
			// EnemyFabric, EnemySpawingManager and VehiclesSpawingManager also register their
			// interfaces, so Zenject can drive their lifecycle hooks.
			Container.BindInterfacesAndSelfTo<EnemyFabric>().AsSingle();
			Container.BindInterfacesAndSelfTo<EnemySpawingManager>().AsSingle();
			Container.Bind<EnemySpawingManagerForIsland>().AsSingle();
			Container.Bind<HealthBarManager>().AsSingle();
			Container.Bind<DamageManager>().AsSingle();
			Container.BindInterfacesAndSelfTo<VehiclesSpawingManager>().AsSingle();
			Container.BindInterfacesAndSelfTo<PlayerDeath>().AsSingle();
			Container.Bind<ResourcesManager>().AsSingle();
			// AudioPlayer is one shared instance for the whole scene.
			Container.Bind<AudioPlayer>().AsSingle();
			Container.BindInstance(_mapEvents);
			Container.Bind<MapEventsManager>().AsSingle();
			Container.BindInstance(_localPush);
			Container.Bind<LocalPushManager>().AsSingle();

			// The island assets already passed to WorldPrefabs above are also bound here for
			// injection.
			Container.BindInstance(_enemyOnIslands);
			Container.BindInstance(_islandsEnvironment);
			Container.BindInstance(_islandPrefabs);
			Container.BindInstance(_trashPrefabs);
			Container.BindInstance(_islandRequired);
			Container.Bind<IslandsFabric>().AsSingle();
			Container.Bind<IslandCheckConditions>().AsSingle();
			Container.BindInterfacesAndSelfTo<MarkerInstaller>().AsSingle();
			Container.Bind<SpawingObjectsManagerForIsland>().AsSingle();
			// NonLazy: the generator is created when the container starts, not on first request.
			Container.Bind<IslandsGenerator>().AsSingle().NonLazy();
			Container.Bind<NoBoatWindowManager>().AsSingle();
			Container.Bind<RequestManager>().AsSingle();
			Container.Bind<SwimToIslandWindowManager>().AsSingle();
			Container.Bind<BackToRaftPopupManager>().AsSingle();

			Container.Bind<PoolManager>().AsSingle();
			// Settings are bound next to their spawner; binding order has no effect on resolution.
			Container.BindInstance(_pickableSpawner);
			Container.BindInterfacesAndSelfTo<PickableSpawner>().AsSingle();
			Container.BindInstance(_floatingItems);
			Container.BindInterfacesAndSelfTo<FloatingItemsManager>().AsSingle();
		}

		/// <summary>
		/// The game: the save, the timed-process slots and their windows, the stations,
		/// the loot containers, and the action button's activities (List&lt;IActivity&gt;, each
		/// also bound as itself). The coins are DublonsInstaller's; the views are PrefabsInstaller's.
		/// </summary>
		private void InstallGame()
		{
			Container.DeclareSignal<OpenStation>();
			Container.BindInstance(_processes);
			// ProcessesManager and the NeedMore and BuyMore managers are lazy singletons, made on
			// first request.
			Container.Bind<ProcessesManager>().AsSingle();
			Container.Bind<ProcessesManager.Transitions>().AsSingle();
			Container.Bind<Survival.Controllers.Windows.NeedMore.NeedMoreProcessesManager>().AsSingle();
			Container.Bind<Survival.Controllers.Windows.NeedMore.NeedMoreProcessesManager.Transitions>().AsSingle();
			// A separate class from the NeedMoreProcessesManager above, in another namespace.
			Container.Bind<Survival.Controllers.Processes.Windows.NeedMore.NeedMoreProcessesManager2>().AsSingle();
			Container.Bind<Survival.Controllers.Processes.Windows.BuyMore.BuyMoreManager>().AsSingle();
			Container.BindInterfacesAndSelfTo<SaveGameManager>().AsSingle();
			Container.BindInterfacesAndSelfTo<StationManager>().AsSingle();
			Container.Bind<StationManager.Transitions>().AsSingle();
			// The controller, not the window panel of the same short name.
			Container.Bind<Survival.Controllers.DropContainerManager>().AsSingle();
			Container.Bind<Survival.Controllers.DropContainerManager.Transitions>().AsSingle();

			// The action button's activities.
			Container.Bind<Caster>().AsSingle();
			Container.BindInstance(_armsDrawer);
			// Each activity's Inspector settings, with the ray cast layers set at the fields
			// above, bound by instance.
			Container.BindInstance(_pickup);
			Container.BindInstance(_station);
			Container.BindInstance(_pickupContainer);
			Container.BindInstance(_boat);
			Container.Bind<Survival.Activities.Boat.Transitions>().AsSingle();
			Container.BindInstance(_builderPreview);
			Container.Bind<BuilderPreviewManager>().AsSingle();
			// Every activity is bound as itself and under its interfaces, so the IActivity list
			// follows the order of these lines, from Arms first to Build last.
			Container.BindInterfacesAndSelfTo<Survival.Activities.Arms>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Pickup>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Pickaxe>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Hook>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Spear>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Axe>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Fishing>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Station>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.PickupContainer>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Boat>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Consume>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Swimming>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Nothing>().AsSingle();
			Container.BindInterfacesAndSelfTo<Survival.Activities.Build>().AsSingle();
		}

		/// <summary>
		/// Zenject calls this after installation because the installer is bound as IInitializable
		/// in InstallModel.
		/// </summary>
		public void Initialize()
		{
			// The game opens on the HUD, the window under every other.
			Container.Resolve<WindowsController>().Window<HudPanelManager>().Fire();
		}

		/// <summary>
		/// Unity calls this once when the application quits; the null check avoids an exception
		/// when nobody has subscribed.
		/// </summary>
		private void OnApplicationQuit()
		{
			if (OnQuit != null)
				OnQuit();
		}

		/// <summary>
		/// Unity passes true when the app goes to the background and false when it returns, and the
		/// same value is fired as the Pause signal.
		/// </summary>
		private void OnApplicationPause(bool pause)
		{
			Container.Resolve<Pause>().Fire(pause);
		}

		/// <summary>
		/// Unity calls this when the installer's object is destroyed, such as on scene unload.
		/// </summary>
		private void OnDestroy()
		{
			// The handlers belong to this scene's objects; the next scene's subscribe again.
			OnQuit = null;
		}
	}
}
