/*
 * Low-health alert with a close button (also passed to ListenClose), an inventory button, and a
 * text label that SetHp fills with the given integer.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Survival.Views.UIView {
    public class UIHpAlertView : AbstractWindowPrefab {
        [SerializeField] private UISimpleButton _close;
        [SerializeField] private UISimpleButton _inventory;
        [SerializeField] private Text _hpText;

        public void Listen(Action onClose, Action onInventory) {
            _close.Listen(onClose);
            ListenClose(onClose);
            _inventory.Listen(onInventory);
        }

        public override void Unlisten() {
            _close.Unlisten();
            _inventory.Unlisten();
        }

        public void SetHp(int count) {
            _hpText.text = count.ToString();
        }
    }
}
