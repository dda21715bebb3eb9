/*
 * Bank panel listing purchasable goods as pooled IAP cells plus one video cell, all parented under
 * _iapContainer. SetRecipes hides the pool and reuses or creates a cell per good. Each cell is
 * filled from the matching IAPItem and the market price, and two fixed positions are marked as
 * special offers. Cell clicks pass through OnBuyButton and OnVideoClick to the callbacks stored by
 * Listen, so Unlisten silences every cell at once.
 */
using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Localization.Controllers;
using Acme.Market;
using Survival.Widgets.UI.Cells_Controllers;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Survival.Views.UIView {
    public class UIRegularIAPsPanel : AbstractPanel {
       
        [SerializeField] private UIRegularIAPCell _iapPrefab;
        [SerializeField] private UIVideoCell _videoPrefab;
        [SerializeField] private Transform _iapContainer;
        
        [Inject] private readonly LocalizationManager _localization;
        [Inject] private readonly DiContainer _container;
        
        [Inject] private readonly MarketController _marketController;

        /// <summary>
        /// Created on the first SetRecipes and reused afterwards; SetRecipes never hides it.
        /// </summary>
        public UIVideoCell VideoCell;

        private Action<Goods> _onBuy;
        private Action _onVideo;
        
        /// <summary>
        /// Pool of cells, grown as needed and never shrunk; index i serves the i-th good.
        /// </summary>
        private List<UIRegularIAPCell> _iaps = new List<UIRegularIAPCell>();
         

        public void Listen(Action<Goods> onBuy, Action onVideo) {
            _onBuy = onBuy;
            _onVideo = onVideo;
        }

        public override void Unlisten() {
            _onBuy = null;
            _onVideo = null;
        }
        
        public void SetRecipes(List<Goods> goodList,List<IAPItem> iapItemList) {
            // Every pooled cell is hidden and unlistened first, so cells beyond the new list stay
            // hidden. After 8 goods and then 7, the eighth cell remains inactive.
            foreach (var iapCell in _iaps) {
                iapCell.Unlisten();
                iapCell.gameObject.SetActive(false);
            }
            CreateVideoCell();
            for (var i = 0; i < goodList.Count; i++) {
                if (_iaps.Count <= i) {
                    CreateIap(goodList[i]);
                }
                // Find returns null when no IAPItem has the good's Uid, and InitIap then throws on
                // item.name_lang_key. Every good needs a matching item.
                var iapItem = iapItemList.Find(item => item.Uid == goodList[i].Uid);
                InitIap(_iaps[i], iapItem, goodList[i]);
                // Special state is reset on each pass, because pooled cells keep earlier flags.
                _iaps[i].SetSpecial(false, SpecialOffer.OfferType.None);            
            }
            // Fixed positions 3 and 6 get the offer badges, so the list needs at least seven goods
            // or the indexer throws.
            _iaps[3].SetSpecial(true, SpecialOffer.OfferType.BestSeller);
            _iaps[6].SetSpecial(true, SpecialOffer.OfferType.BestCost);
        }

        
       

       
        
        private void OnBuyButton(Goods good) {
            _onBuy?.Invoke(good);
        }
        
        private void CreateIap(Goods good) {
           
            // Instantiating through the Zenject container fills the prefab's injected fields.
            // SetParent with false keeps the prefab's local layout.
            var cell = _container.InstantiatePrefab(_iapPrefab).GetComponent<UIRegularIAPCell>();
            cell.transform.SetParent(_iapContainer,false);
            _iaps.Add(cell);
          
        }

        private void InitIap(UIRegularIAPCell cell,IAPItem item,Goods good) {
            
            cell.gameObject.SetActive(true);
            // The amount comes from the first reward only. A discount of 0 shows no text; a
            // discount of 20 shows "20% " plus the localized Bank.Iap.Free text.
            cell.Set(_localization.Get(item.name_lang_key),item.Icon_id,good.Reward[0].Amount.ToString(),
                    _marketController.Price(good),
                    item.discount == 0 ? string.Empty : item.discount + "% " + _localization.Get("Bank.Iap.Free"));
            cell.Listen(OnBuyButton,good);
        }

        
        private void CreateVideoCell() {
            // Created once, before any IAP cell, so on the first call it is the first child this
            // panel adds to the container.
            if (VideoCell == null) {
                VideoCell = _container.InstantiatePrefab(_videoPrefab).GetComponent<UIVideoCell>();
                VideoCell.transform.SetParent(_iapContainer,false);
            }
            VideoCell.gameObject.SetActive(true);
            VideoCell.Listen(OnVideoClick);
        }

        /// <summary>
        /// The null-conditional invoke turns clicks after Unlisten into no-ops.
        /// </summary>
        private void OnVideoClick() {
            _onVideo?.Invoke();
        }

       
        
    }
}
