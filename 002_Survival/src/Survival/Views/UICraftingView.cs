/*
 * Crafting window with three slots. AttachRecipes, AttachInfo and AttachTop parent a recipes
 * panel, an info panel and a top health manager into _main, _secondary and _top, and the matching
 * detach methods release them. Listen wires both the close button and ListenClose to one callback.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Survival.Widgets.UI.Button;
using UnityEngine;

namespace Survival.Views {
    public class UICraftingView : AbstractWindowPrefab {
        [SerializeField] private UISimpleButton _close;
        [SerializeField] private Transform _main;
        [SerializeField] private Transform _secondary;
        [SerializeField] private Transform _top;

        public void Listen(Action onClose) {
            _close.Listen(onClose);
            ListenClose(onClose);
        }
        public override void Unlisten() {
            _close.Unlisten();
        }

        public void AttachRecipes(IPanel panel) {
            panel.Attach(_main);
        }
        public void AttachInfo(IPanel panel) {
            panel.Attach(_secondary);
        }
        /// <summary>
        /// The top slot's Image is shown only while a health manager is attached, and the manager's
        /// health panel is hidden on attach. _top must carry an Image component, or GetComponent
        /// returns null and this throws.
        /// </summary>
        public void AttachTop(Windows.Panels.HealthManager topPanel) {
            topPanel.Attach(_top);
            topPanel.ShowHealthPanel(false);
            _top.GetComponent<UnityEngine.UI.Image>().enabled = true;
        }
        /// <summary>
        /// Detaching turns the background image off again but does not re-show the health panel.
        /// </summary>
        public void DettachTop(Windows.Panels.HealthManager topPanel) {
            topPanel.Detach();
            _top.GetComponent<UnityEngine.UI.Image>().enabled = false;
        }
        public void DetachPanel(IPanel panel) {
            panel.Detach();
        }
    }
}
