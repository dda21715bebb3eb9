/*
 * Runs the popup that tells the player they have no boat. Open passes a key that is looked up in
 * the "Islands" localization table and shown as the description. Listen moves the view under the
 * HUD controller and wires the close and build buttons. Closing fires the back signal and moves
 * the view back under the HUD interface. Building closes the popup first and then asks the HUD
 * controls to open crafting for "Boat".
 */
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using DefaultNamespace.Survival.Islands.Windows.View;
using Survival.Views.UIPanels;
using Survival.Windows.Panels;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UISupport = Other.UISupport.UISupport;
using DefaultNamespace.Survival.Islands.View.Windows.View;

namespace DefaultNamespace.Survival.Islands.View.Windows.Managers
{
    public class NoBoatWindowManager : AbstractWindowManager,IOpen<string>,IPopUp
    {
        private readonly Survival.Islands.View.Windows.View.NoBoatWindow _view;
        private readonly Acme.Gui.Signals.OnBack _onBack;
        private readonly HudControlsManager _hudControls;
        private readonly Acme.Localization.Controllers.LocalizationManager _localizationManager;


        public NoBoatWindowManager(Survival.Islands.View.Windows.View.NoBoatWindow view,Acme.Gui.Signals.OnBack onBack,HudControlsManager hudControls,Acme.Localization.Controllers.LocalizationManager localizationManager ):base(view)
        {
            _view = view;
            _onBack = onBack;
            _hudControls = hudControls;
            _localizationManager = localizationManager;
        }

        public override void Listen()
        {
            // The view is reparented before its buttons are wired, so the popup sits under the HUD
            // controller while it can be clicked.
            _view.SetPopupTransofrm();
            _view.Listen(OnClose,OnBuild);
            
        }

        void  OnClose()
        {
            _onBack.Fire();
            // The back signal fires before the view is moved back under the HUD interface.
            _view.SetNormalTransform();

        }

        private void SetDescription(string desc)
        {
            _view.SetTextDescription(_localizationManager.Get("Islands",desc ));
        }

        private void OnBuild()
        {
            // Closing first runs the back signal and restores the normal parent before the
            // crafting request is made.
            OnClose();
            _hudControls.OnCrafting("Boat");
        }

        public void Open(string value)
        {
            SetDescription(value);
        }
    }
}
