/*
 * Shows a short gained-item line in the console HUD element whenever AddItemMessage fires with a
 * thing type and a count. The constructor subscribes to that signal and to language changes, and
 * sets the localized format label once right away, so the label is in place before any language
 * change. Each message looks up the item record for its icon and localized name.
 */
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Acme.Localization.Signals;
using Things.Models;
using Survival.Views;
using Survival.Signals;

namespace Survival.Windows
{
    public class ConsoleManager : IHud, IPanel
    {
        private readonly UIConsoleView _view;
        private readonly Items _db;

        private readonly LocalizationManager _localization;

        private readonly AddMessage _addMessage;
        private readonly AddItemMessage _addItemMessage;
        private readonly LocalizationSignal.OnLanguageChanged _languageChanged;
        
        private bool _listen;

        public ConsoleManager(UIConsoleView view, Items db, LocalizationManager localization, AddItemMessage addItemMessage, LocalizationSignal.OnLanguageChanged languageChanged)
        {
            _view = view;
            _db = db;

            _localization = localization;
            
            _addItemMessage = addItemMessage;
            _languageChanged = languageChanged;
            
            // The subscription is made here, not in Listen, so messages are shown no matter
            // whether Listen or Unlisten has been called.
            _addItemMessage.Listen(Show);

            _languageChanged.Listen(SetLable);
            SetLable();
        }

        public string Uid => "Console";

        private void SetLable()
        {
            _view.SetLable(_localization.Get("Console", "GainedItemFormat"));
        }
        
        private void Show(ThingType item, int count)
        {
            D.Log("ShowConsole");
            var record = _db.Get(item);
            // Thing types missing from the Items database are ignored, and so is every message
            // when there is no view.
            if (record == null || _view == null) return;
            // The displayed name comes from localization, keyed by the record's uid and the "Name"
            // field.
            _view.Show(record.Icon, _localization.Get(record.Uid.Uid, "Name"), count);
        }

        public void Attach(UnityEngine.Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
        }

        public void Unlisten()
        {
        }
    }
}
