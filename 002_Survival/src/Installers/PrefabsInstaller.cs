/*
 * Registers the survival scene's UI and gameplay prefabs with the Zenject container, using
 * references assigned on a ScriptableObject asset. Most UI prefabs go through one of two helpers.
 * Each helper deactivates the prefab and then binds its type twice: the raw prefab is visible only
 * to a matching factory (UiControllerFactory or UiInterfaceFactory), and every other consumer
 * receives the single object that factory produces. The remaining gameplay prefabs are
 * instantiated directly by Zenject as singletons, and only the Sun is created eagerly. The asset
 * must be listed among a context's scriptable-object installers for InstallBindings to run.
 */
using System;
using Acme.Gui;
using Construct.Model;
using DamageSystem.HealthBar;
using DefaultNamespace.Survival.Islands.View;
using DefaultNamespace.Survival.Islands.View.Windows.View;
using EnemyNotificationSystem.Static;
using InteractableInterface.View;
using Markers;
using Other;
using Stories.Views;
using Survival.Controllers;
using Survival.Controllers.Windows.NeedMore;
using Survival.Drawers;
using Survival.Map;
using Survival.Views;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Widgets;
using UnityEngine;
using Zenject;

namespace Installers
{
    /// <summary>
    /// The menu entry lets the asset be created from the Unity Create menu, and one asset carries
    /// all the prefab references below.
    /// </summary>
    [CreateAssetMenu(menuName = "Survival/Settings", fileName = "PrefabsInstaller")]
    public class PrefabsInstaller : ScriptableObjectInstaller<PrefabsInstaller>
    {
        /// <summary>
        /// Headers only group the inspector fields. Which factory a prefab goes through is decided
        /// in InstallBindings, not by its header.
        /// </summary>
        [Header("Windows")]
        [SerializeField] private Survival.Views.HudPanelView _hudPanel;
        [SerializeField] private UIBackpackView _backpack;
        [SerializeField] private UICraftingView _craftingView;
        [SerializeField] private UIHudQuestPanel _questPanel;
        [SerializeField] private UIUpdatesAnnounceView _updatesAnounce;
        [SerializeField] private UIPrivacyUpdateView _privacyUpdate;
        [SerializeField] private UIHudMarkerView _hudMarker;
        [SerializeField] private UIHealthBarView _healthBar;
        [SerializeField] private UIPauseView _pause;
        [SerializeField] private UIThirstHungerAlertView _thirstHungerAlert;
        [SerializeField] private UIHpAlertView _hpAlertView;
        [SerializeField] private UIAlertPopup _alertPopup;
        [SerializeField] private PurchaseDonePopup _purchasePopup;
        [SerializeField] private YesNoPopup _yesNoPopup;
        [SerializeField] private ChangeNamePopup _changeNamePopup;
        [SerializeField] private UINotEnoughSpacePopup _notEnoughSpacePopup;
        [SerializeField] private UIStaticENSPanel _staticEnsPanel;
        [SerializeField] private UIAlertAttentionPopup _alertAttentionPopup;
        [SerializeField] private UIBackToRaftPopup _backToRaftPopup;
        [SerializeField] private UIExitFromGameView _exitFromGame;
        [SerializeField] private UIDoubleRewardView _doubleRewardView;
        [SerializeField] private UIDublonChestOpenView _dublonChestOpen;
        [SerializeField] private StorieWindowView _storieWindow;
        [SerializeField] private UIBackpackInfoPanel _backpackInfoPanel;
        [SerializeField] private NeedMoreProcessesView _needMoreProcesses;
        [SerializeField] private NeedMoreProcessesView2 _needMoreProcesses2;
        [SerializeField] private Survival.Controllers.Processes.Windows.BuyMore.BuyMoreView _buyMoreView;
        [SerializeField] private UIBankView _bankView;

        [Header(" Player Interface ")]
        [SerializeField] private UIHudControlsPanel _hudControls;
        [SerializeField] private Survival.Views.Panels.UIHudDamagePanel _hudDamage;
        [SerializeField] private Survival.Views.Panels.UIHudBeltPanel _hudBelt;
        [SerializeField] private Survival.Views.Panels.UIHudStatusBar _statusHealthBar;
        [SerializeField] private Survival.Views.Panels.UIHudMessagePanel _hudMessage;

        [Header("Panels")]
        [SerializeField] private Survival.Views.Panels.UIInventoryPanel _inventory;
        [SerializeField] private UIInventoryPanelExtendable _inventoryExtendable;
        [SerializeField] private UIDragItem _dragItem;
        [SerializeField] private Survival.Views.Panels.UIChestPanel _chest;
        [SerializeField] private UIDropContainerPanel _dropContainer;
        [SerializeField] private UIDropContainerClosedPanel _dropContainerClosed;
        [SerializeField] private Survival.Views.Panels.UIManufacturePanel _manufacture;
        [SerializeField] private UIStationBonfirePanel _stationBonfire;
        [SerializeField] private UIFabricPanel _fabric;
        [SerializeField] private Survival.Views.Panels.UICollectorPanel _collector;
        [SerializeField] private Survival.Views.Panels.UIRecipesPanel _recipes;
        [SerializeField] private Survival.Views.Panels.UICraftInfoPanel _craftInfo;
        [SerializeField] private Survival.Views.Panels.UIInventoryInfoPanelNEW _inventoryInfoNEW;
        [SerializeField] private Survival.Views.Panels.UIChristmasPanel _christmas;
        [SerializeField] private UIConsoleView _console;
        [SerializeField] private UIRegularIAPsPanel _regularIaPsPanel;


        [Header("Environment")]
        [SerializeField] private Sun _sun;

        [Header("Other")]
        [SerializeField] private HookDrawer _hook;
        [SerializeField] private FishingDrawer _fishing;
        [SerializeField] private UIFishingBobber _fishingBobber;
        [SerializeField] private InteractableView _interactableView;
        [SerializeField] private InteractableSelecterInventory _inventorySelecter;
        [SerializeField] private WoodChop _woodChop;
        [SerializeField] private Boat _boat;
        [SerializeField] private Shading _shading;

        [Header("Map")]
        [SerializeField] private LocationsView _locationsView;
        [SerializeField] private MapView _map;
        [SerializeField] private UIRewardView _rewardView;

        [Header("Island Windows")] [SerializeField]
        private NoBoatWindow _noBoatWindow;
        [SerializeField]
        private SwimToIslandWindow _swimToIslandWindow;
        [SerializeField]
        private SwimIslandWindow _swimIslandWindow;
        [SerializeField]
        private IslandConditionsView _islandConditions;

        /// <summary>
        /// Registering a binding creates nothing by itself. Zenject resolves these bindings on
        /// demand, so apart from the Sun nothing is instantiated until something injects the type.
        /// </summary>
        public override void InstallBindings()
        {
            // HUD elements use the controller factory, while most other windows use the interface
            // factory. Moving a prefab from one helper to the other changes which factory builds
            // it.
            BindControllWindow(_hudPanel);
            BindControllWindow(_hudControls);
            BindControllWindow(_hudDamage);
            BindControllWindow(_hudBelt);
            BindControllWindow(_hudMessage);

            BindInterfaceWindow(_updatesAnounce);
            BindInterfaceWindow(_privacyUpdate);
            BindInterfaceWindow(_questPanel);
            BindInterfaceWindow(_hudMarker);
            BindInterfaceWindow(_map);
            BindInterfaceWindow(_doubleRewardView);
            BindInterfaceWindow(_craftingView);
            BindInterfaceWindow(_backpack);
            BindInterfaceWindow(_pause);
            BindInterfaceWindow(_thirstHungerAlert);
            BindInterfaceWindow(_hpAlertView);
            BindInterfaceWindow(_alertPopup);
            BindInterfaceWindow(_purchasePopup);
            BindInterfaceWindow(_yesNoPopup);
            BindInterfaceWindow(_changeNamePopup);
            BindInterfaceWindow(_notEnoughSpacePopup);
            BindInterfaceWindow(_staticEnsPanel);
            BindInterfaceWindow(_alertAttentionPopup);
            // The story window, both need-more views and the buy-more view go through the
            // controller factory even though they sit among the interface windows.
            BindControllWindow(_storieWindow);
            BindControllWindow(_needMoreProcesses);
            BindControllWindow(_needMoreProcesses2);
            BindControllWindow(_buyMoreView);
            BindInterfaceWindow(_bankView);
            BindInterfaceWindow(_inventory);
            BindInterfaceWindow(_inventoryExtendable);
            BindInterfaceWindow(_dragItem);
            BindInterfaceWindow(_chest);
            BindInterfaceWindow(_dropContainer);
            BindInterfaceWindow(_dropContainerClosed);
            BindInterfaceWindow(_manufacture);
            BindInterfaceWindow(_stationBonfire);
            BindInterfaceWindow(_collector);
            BindInterfaceWindow(_fabric);
            BindInterfaceWindow(_recipes);
            BindInterfaceWindow(_craftInfo);
            BindInterfaceWindow(_inventoryInfoNEW);
            BindInterfaceWindow(_christmas);
            BindInterfaceWindow(_dublonChestOpen);
            BindInterfaceWindow(_regularIaPsPanel);
            BindInterfaceWindow(_fishingBobber);
            BindInterfaceWindow(_statusHealthBar);
            BindInterfaceWindow(_healthBar);
            BindInterfaceWindow(_console);
            BindInterfaceWindow(_backpackInfoPanel);
            BindInterfaceWindow(_locationsView);
            BindInterfaceWindow(_rewardView);
            BindInterfaceWindow(_backToRaftPopup);
            BindInterfaceWindow(_exitFromGame);
            BindInterfaceWindow(_noBoatWindow);
            BindInterfaceWindow(_swimToIslandWindow);
            BindInterfaceWindow(_swimIslandWindow);
            BindInterfaceWindow(_islandConditions);

            // These gameplay prefabs skip the helpers. FromComponentInNewPrefab instantiates the
            // prefab on first resolve, AsSingle shares that one component, and the prefab is not
            // deactivated first.
            Container.Bind<InteractableView>().FromComponentInNewPrefab(_interactableView).AsSingle();
            Container.Bind<WoodChop>().FromComponentInNewPrefab(_woodChop).AsSingle();
            Container.Bind<Boat>().FromComponentInNewPrefab(_boat).AsSingle();
            // Shading is declared under Other but is still built through the interface factory.
            BindInterfaceWindow(_shading);

            Container.Bind<InteractableSelecterInventory>().FromComponentInNewPrefab(_inventorySelecter).AsSingle();


            Container.Bind<HookDrawer>().FromComponentInNewPrefab(_hook).AsSingle();
            Container.Bind<FishingDrawer>().FromComponentInNewPrefab(_fishing).AsSingle();
            // BindInterfacesAndSelfTo also registers every interface Sun implements. NonLazy makes
            // the instance get created when the container starts rather than on first injection.
            Container.BindInterfacesAndSelfTo<Sun>().FromComponentInNewPrefab(_sun).AsSingle().NonLazy();
        }

        /// <summary>
        /// Controller variant of the two-step binding. It is identical to BindInterfaceWindow
        /// except for the factory type.
        /// </summary>
        private void BindControllWindow<T>(T prefab) where T : UnityEngine.Object
        {
            // Deactivating the prefab asset means copies made from it start inactive. Objects that
            // are not MonoBehaviours skip this step and are bound unchanged.
            if (prefab is MonoBehaviour)
                (prefab as MonoBehaviour).gameObject.SetActive(false);

            // The conditional binding hands the raw prefab only to UiControllerFactory<T>, so the
            // factory receives the prefab while all other injections of T get the factory's
            // product.
            Container.Bind<T>().FromMethod(x => prefab).WhenInjectedInto<UiControllerFactory<T>>();
            // With AsSingle the factory runs once, and every consumer of T shares that one created
            // window. Calling a helper twice for the same T would add a second pair of bindings
            // for that type.
            Container.Bind<T>().FromFactory<UiControllerFactory<T>>().AsSingle();
        }

        /// <summary>
        /// Interface variant, with the same steps as BindControllWindow but routed through
        /// UiInterfaceFactory&lt;T&gt;.
        /// </summary>
        private void BindInterfaceWindow<T>(T prefab) where T : UnityEngine.Object
        {
            if (prefab is MonoBehaviour)
                (prefab as MonoBehaviour).gameObject.SetActive(false);

            // The lambda captures this prefab reference and returns it unchanged each time it is
            // resolved for the factory.
            Container.Bind<T>().FromMethod(x => prefab).WhenInjectedInto<UiInterfaceFactory<T>>();
            Container.Bind<T>().FromFactory<UiInterfaceFactory<T>>().AsSingle();
        }
    }
}
