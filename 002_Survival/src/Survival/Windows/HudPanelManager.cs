/*
 * Runs the HUD panel window and manages its listening order. On listen, it first hooks the view's
 * initialized callback and then lets the base manager listen to the HUD panels. After that it
 * attaches the health manager to the view and shows the health panel. The view's initialized
 * callback is passed on as the OnInterfaceInitialized signal, and Zenject's Initialize loads the
 * saved game.
 */
using Survival.Controllers;
using Survival.Signals;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Survival.Views;
using Survival.Windows.Panels;
using System.Collections.Generic;
using Zenject;

namespace Survival.Windows
{
    public class HudPanelManager : PanelWindowManager<IHud>, IInitializable
    {
        private readonly HudPanelView _view;
        private readonly SaveGameManager _save;
        private readonly OnInterfaceInitialized _onInterfaceInitialized;
        private readonly HealthManager _health;

        public HudPanelManager(HudPanelView view,
            List<IHud> panels,
            SaveGameManager save,
            HealthManager health,
            OnInterfaceInitialized onInterfaceInitialized) :
            base(view, panels)
        {
            _view = view;
            _save = save;
            _onInterfaceInitialized = onInterfaceInitialized;
            _health = health;
        }

        public override void Listen()
        {
            // The view's callback is hooked first, before the base panels listen and before the
            // health view is attached.
            _view.Listen(OnInitialized);
            base.Listen();
            _view.Attach(_health);
            _health.ShowHealthPanel(true);
        }

        private void OnInitialized()
        {
            _onInterfaceInitialized.Fire();
        }

        public override void Unlisten()
        {
            _view.Unlisten();
            base.Unlisten();
        }

        public void Initialize()
        {
            // Zenject calls this after construction, separately from Listen, so loading the save
            // does not depend on the window being shown.
            _save.Load();
        }
    }
}
