/*
 * View for the no-free-slots popup. It shows the free/total count, a localized question and
 * description, and close, cancel and OK buttons. The controller sets the texts and placement in
 * Show and binds the buttons in Listen. The button fields are protected for the variant view that
 * lists purchases.
 */
using Acme.Gui;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using System;
using Survival.Controllers.Processes.Windows.BuyMore;
using Survival.Views;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Survival.Controllers.Windows.NeedMore
{
    public class NeedMoreProcessesView : AbstractWindowPrefab, IPopUp
    {
        [SerializeField] protected UISimpleButton _close;
        [SerializeField] protected UISimpleButton _cancel;
        [SerializeField] protected UISimpleButton _ok;
        [SerializeField] private Text _noProcesses;
        [SerializeField] private Text _counts;
        [SerializeField] private Text _question;

        [Inject] private LocalizationManager _localization;

        /// <summary>
        /// Produces "count/max", for example "1/4".
        /// </summary>
        public void SetParameters(int count, int max)
        {
            _counts.text = count + "/" + max;
        }

        /// <summary>
        /// When show is false, the OK button is hidden and the cancel button reads "OK" with the
        /// MaxMax text. Otherwise cancel gets the localized, upper-cased Cancel text and the
        /// question is shown.
        /// </summary>
        public void ShowUpButton(bool show)
        {
            _ok.gameObject.SetActive(show);
            if (show)
            {
                _cancel.GetComponentInChildren<Text>().text = _localization.Get("Buttons", "Cancel").ToUpper();
                _question.text = _localization.Get("ProcessesWindow", "Question");
            }
            else
            {
                _cancel.GetComponentInChildren<Text>().text = "OK";
                _question.text = _localization.Get("ProcessesWindow", "MaxMax");
            }
        }
        
        /// <summary>
        /// At the limit, only the Description text is shown. Otherwise Description2 is followed by
        /// a space and the number of free slots, such as " 2".
        /// </summary>
        public void ShowNoProcessesText(bool show, int free)
        {
            _noProcesses.text = _localization.Get("ProcessesWindow", show? "Description": "Description2");
            if (!show)
            {
                _noProcesses.text += " " + free;
            }
        }

        /// <summary>
        /// Places the popup under the interface panel when the backpack or bank is open, and under
        /// the HUD root otherwise. As the last sibling, it renders above the other children.
        /// </summary>
        public void SetPlace(bool onInterface)
        {
            var panel = FindObjectOfType<UIHudInterface>();
            var hud = FindObjectOfType<UIHudController>();

            transform.SetParent(onInterface ? panel.transform : hud.transform);
            transform.SetAsLastSibling();
        }

        public void Listen(System.Action onClose, System.Action onCancel, System.Action onOk)
        {
            _close.Listen(onClose);
            // onClose is also registered through the base window's ListenClose, in addition to the
            // close button.
            ListenClose(onClose);
            _cancel.Listen(onCancel);
            _ok.Listen(onOk);
        }

        public override void Unlisten()
        {
            _close.Unlisten();
            _cancel.Unlisten();
            _ok.Unlisten();
        }
    }
}
