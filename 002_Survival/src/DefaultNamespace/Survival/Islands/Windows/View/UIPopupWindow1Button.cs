/*
 * Popup window with an optional close button and an optional OK button. Listen wires caller
 * callbacks to whichever buttons are assigned, and Unlisten detaches them. On Start the window
 * moves itself under the scene's UIHudController.
 */
using Acme.Gui.Abstractions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DefaultNamespace.Survival.Islands.Windows.View {
    public class UIPopupWindow1Button : AbstractWindowPrefab {
        [SerializeField] private global::Survival.Widgets.UI.Button.UISimpleButton _close;
        [SerializeField] private global::Survival.Widgets.UI.Button.UISimpleButton _ok;

        private void Start() {
            // Reassigning transform.parent keeps the world position. If the scene has no
            // UIHudController, the lookup returns null and this line throws.
            transform.parent = Object.FindObjectOfType<Acme.Gui.UIHudController>().transform;
        }

        /// <summary>
        /// Either button may be left unassigned. The close callback is also handed to ListenClose.
        /// </summary>
        public void Listen(System.Action onClose, System.Action onOk) {
            if (_close != null) {
                _close.Listen(onClose);
                ListenClose(onClose);
            }

            if (_ok != null) {
                _ok.Listen(onOk);
            }
        }

        public override void Unlisten() {
            if (_close != null) {
                _close.Unlisten();
            }

            if (_ok != null) {
                _ok.Unlisten();
            }
        }
    }
}
