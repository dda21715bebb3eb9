/*
 * Chest-opening window for dublons with several close buttons sharing one callback, a video button
 * and a text label. Listen and Unlisten attach and detach the buttons, and SetText sets the label.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Survival.Views.UIView {
    public class UIDublonChestOpenView : AbstractWindowPrefab {
        [SerializeField] private UISimpleButton[] _close;
        [SerializeField] private UISimpleButton _video;
        [SerializeField] private Text _text;

        /// <summary>
        /// onClose goes only to the buttons; ListenClose is not called here.
        /// </summary>
        public void Listen(Action onClose, Action onVideo) {
            foreach (var close in _close) {
                close.Listen(onClose);
            }

            _video.Listen(onVideo);
        }

        public void SetText(string text) {
            _text.text = text;
        }

        public override void Unlisten() {
            foreach (var close in _close) {
                close.Unlisten();
            }
            _video.Unlisten();
        }
        
    }
}
