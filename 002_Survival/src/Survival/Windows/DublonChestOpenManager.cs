/*
 * Runs the popup for a chest that grants dublons in exchange for watching a rewarded video. The
 * amount is fixed in the constructor and shown as text by Listen. The video button requests the
 * "box" ad, and on success OnComplete removes the drop container, adds the dublons to the saved
 * player, shows a HUD pickup with the localized currency name, records statistics, resets the
 * screen state and destroys the current container. Whatever the ad result, the popup then closes
 * through OnClose, which shows an interstitial and fires back.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Advertising.Enums;
using Survival.Interfaces;
using Survival.Signals;
using Survival.Controllers;
using Survival.Helpers;
using Survival.Models;
using Survival.Views.UIView;
using Survival.Windows.Panels;
using Survival.Views;
using System;
using Statistics.Signals;
using Survival.Views.PrimitiveView.Models;
using Other.UISupport;
using DefaultNamespace;
using Installers;

namespace Survival.Windows
{
    public class DublonChestOpenManager : AbstractWindowManager
    {
        private readonly UIDublonChestOpenView _view;
        private readonly Transitions _transitions;
        private readonly AdvertiseShow _advertise;
        private readonly StatisticsInc _statisticsInc;
        private readonly InterstitialController _interstitialController;
        private readonly ScreenStateChange _stateChange;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly SaveGameManager _saveGame;
        private readonly UIHudControlsPanel _uiHud;
        private readonly LocalizationManager _localization;
        private readonly Controllers.DropContainerManager _containerManager;
        private readonly RemoveDropContainer _removeDropContainer;

        private bool _isAdvEnable;
        private int _dublons;

        public DublonChestOpenManager(UIDublonChestOpenView view, AdvertiseShow advertise,
                                      StatisticsInc statisticsInc, InterstitialController interstitialController,
                                      ScreenStateChange stateChange, StatisticsAdd statisticsAdd,
                                      SaveGameManager saveGame, UIHudControlsPanel uiHud,
                                      LocalizationManager localization, Controllers.DropContainerManager containerManager,
                                      RemoveDropContainer removeDropContainer,
                                      Transitions transitions) : base(view)
        {
            _view = view;
            _transitions = transitions;
            _advertise = advertise;
            _statisticsInc = statisticsInc;
            _interstitialController = interstitialController;
            _stateChange = stateChange;
            _statisticsAdd = statisticsAdd;
            _saveGame = saveGame;
            _uiHud = uiHud;
            _localization = localization;
            _containerManager = containerManager;
            _removeDropContainer = removeDropContainer;
            // Every chest gives 3 dublons. This single value drives the button text, the amount
            // granted, the HUD text and the collected statistic.
            _dublons = 3;
        }

        public override void Listen()
        {
          _view.Listen(OnClose, OnVideo);
          _view.SetText(_dublons.ToString().ToUpper());
        }

        private void OnClose() {
          // The interstitial is requested before the back signal fires.
          _interstitialController.Show();
          _transitions.Back.Fire();
        }

        private void OnVideo() {
          _advertise.ShowVideo("box", OnComplete);
        }

        private void OnComplete(Result advertiseResult) {
            if (advertiseResult == Result.Success) {
                // The drop container removal is signalled before anything is granted.
                _removeDropContainer.Fire();
                // Dublons are added straight to the saved player, and the same _dublons feeds the
                // HUD and statistics.
                _saveGame.GetPlayer().Dublon += _dublons;
                // With 3 dublons the HUD text is "+3" followed by the localized "Dublon" name,
                // shown with the "coins_chest_01" sprite.
                _uiHud.ShowItemGet(new ItemAdd(UISupport.GetSprite("coins_chest_01"), $"+{_dublons} {_localization.Get("Dublon", "Name")}"));
                _statisticsAdd.Fire("player.collected.dublon", _dublons);
                _statisticsInc.Fire("player.loot.Dublons");
                _stateChange.Fire(ScreenState.None);
                _containerManager.DestroyCurrent();
            }
            
            // This runs for every result, so a failed or skipped ad closes the popup with nothing
            // granted.
            OnClose();
        }

        /// <summary>
        /// Holds the back signal the popup fires when it closes.
        /// </summary>
        public class Transitions
        {
          public readonly OnBack Back;
          public Transitions(WindowsController window, OnBack onBack)
          {
            Back = onBack;
          }
        }
    }
}
