/*
 * Exit-confirmation popup built on the two-button popup. It also switches from the main content to
 * cross-promo content once the CrossPromoManager reports it has loaded. QuitGame ends the
 * application.
 */
using System;
using Plugins.Extensions.CrossPromoModule;
using Survival.Widgets.UI.Button;
using UnityEngine;

namespace Survival.Views.UIView
{
    public class UIExitFromGameView : UIPopupWindow2Buttons
    {
        [SerializeField] private GameObject _main;
        [SerializeField] private GameObject _crossPromoMain;
        
        
        
        /// <summary>
        /// This override wires the three buttons without ListenClose. It then moves the popup to
        /// the last sibling so it draws above its siblings.
        /// </summary>
        public override void Listen(Action onClose, Action onCancel, Action onOk)
        {
            _close.Listen(onClose);
            _cancel.Listen(onCancel);
            _ok.Listen(onOk);
            transform.SetAsLastSibling();
        }

        public void QuitGame()
        {
            // Application.Quit has no effect in the Unity editor.
            Application.Quit();
        }
        
        /// <summary>
        /// Checking every frame as well as on enable lets the swap happen whenever loading finishes
        /// while the popup is active.
        /// </summary>
        private void Update()
        {
            CheckCrossPromoActivate();
        }

        private void OnEnable()
        {
            CheckCrossPromoActivate();
        }

        /// <summary>
        /// The swap runs once: after _main is deactivated the condition fails, and nothing here
        /// turns _main back on. A missing manager instance skips the check.
        /// </summary>
        public void CheckCrossPromoActivate()
        {
            if (CrossPromoManager.Instance != null)
            {
                if (CrossPromoManager.Instance.IsLoaded && _main.activeSelf)
                {
                    _main.SetActive(false);
                    _crossPromoMain.SetActive(true);
                }
            }
        }
        
        
    }
}
