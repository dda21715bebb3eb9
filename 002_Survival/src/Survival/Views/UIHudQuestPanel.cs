/*
 * Shows quest buttons on the HUD from a fixed pool of UIQuestButton widgets, addressed by quest
 * uid. Add claims a button that is inactive in the hierarchy. The other methods find a button by
 * its current Uid, and Listen reports clicks by that uid.
 */
using System;
using Acme.Gui.Abstractions;
using Quests;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views
{
    public class UIHudQuestPanel : AbstractPanel
    {
        [SerializeField] private UIQuestButton[] _buttons;

        private Action _onActive;

        public void Add(string uid, Sprite icon)
        {
            try
            {
                var button = Array.Find(_buttons, x => !x.gameObject.activeInHierarchy);
                // When every button is in use, the quest gets no button.
                if (button == null) return;

                button.Show(uid, icon);
                button.Highlight();
            }
            catch (InvalidOperationException e)
            {
                Debug.LogError("InvalidOperationException " + e.Message);
            }
        }

        public void Show(string uid, Sprite icon)
        {
            // A hidden button keeps its Uid, so Show can bring back a button that Remove hid.
            var button = Array.Find(_buttons, x => x.Uid == uid);
            if (button != null) button.Show(uid, icon);
        }

        public void Remove(string uid)
        {
            var button = Array.Find(_buttons, x => x.Uid == uid);
            if (button != null) button.Hide();
        }

        public void Highlight(string uid)
        {
            var button = Array.Find(_buttons, x => x != null && x.Uid == uid);
            if (button != null) button.Highlight();
        }

        public void Shade(string uid)
        {
            var button = Array.Find(_buttons, x => x.Uid == uid);
            if (button != null) button.Shade();
        }

        public void Listen(Action<string> onClick, Action onActive)
        {
            _onActive = onActive;

            for (var i = 0; i < _buttons.Length; i++)
            {
                // A copy is made per iteration, so each click handler reads its own button's Uid
                // at click time, and that Uid changes as buttons are reused.
                var button = _buttons[i];
                _buttons[i].Listen(() => { onClick(button.Uid); });
            }
        }

        public override void Unlisten()
        {
            foreach (var button in _buttons)
            {
                if (button)
                    button.Unlisten();
            }
        }

        private void OnEnable()
        {
            // Set by Listen and runs each time the panel is enabled.
            _onActive?.Invoke();
        }
    }
}
