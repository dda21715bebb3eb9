/*
 * Displays one purchasable goods entry and relays buy-button presses to a caller-supplied handler,
 * passing the Goods bound in Listen. Set only fills the texts and icon. Listen, Unlisten and Click
 * share the stored callback and goods, so a click after Unlisten does nothing.
 */
using Acme.Market;
using Other.UISupport;
using Survival.Widgets.UI.Button;
using System;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace Survival.Widgets.UI.Cells_Controllers
{
    public class UIRegularIAPCell: MonoBehaviour
    {
        [SerializeField]
        private Image _icon;

        [SerializeField]
        private UISimpleButton _buyButton;

        [SerializeField]
        private Text _name;

        [SerializeField]
        private Text _count;

        [SerializeField]
        private Text _cost;

        [SerializeField]
        private Text _sale;

        [SerializeField]
        private SpecialOffer _specialOffer;

        private Action<Goods> oncClick;

        private Goods _good;

        public void Set(string header, string icon, string dublonCount, string cost, string sale)
        {
            _icon.SetSprite(icon);
            _name.text = header;

            _cost.text = cost;
            _sale.text = sale;
            // The count string is passed through Utils.Helpers.SetSpaces before display; the other
            // texts are shown exactly as given.
            _count.text = Utils.Helpers.SetSpaces(dublonCount);
        }

        public void Listen(Action<Goods> onSelect, Goods good)
        {
            oncClick = onSelect;
            _good = good;
            _buyButton.Listen(Click);
        }

        public void Unlisten()
        {
            oncClick = null;
            _good = null;
            _buyButton.Unlisten();
        }

        public void Click()
        {
            if (oncClick != null)
                oncClick(_good);
        }

        /// <summary>
        /// Forwards the flag and the offer type to the special-offer widget; the type defaults to
        /// None.
        /// </summary>
        public void SetSpecial(bool cond, SpecialOffer.OfferType type = SpecialOffer.OfferType.None)
        {
            _specialOffer.Show(cond, type);
        }
    }
}
