/*
 * An open button for a reward box. It switches between free, video and coin looks by toggling its
 * texts and icons, and it shows the localized labels and coin cost that the window sets.
 */
using System;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.GameOver
{
    public class OpenButtonForBox : UISimpleButton
    {
        [SerializeField] private Text _freeText;
        [SerializeField] private Text _openText;
        [SerializeField] private Text _coinText;

        [SerializeField] private Image _coinImage;
        [SerializeField] private Image _videoImage;
        
        public void SetKind(BoxesWindowManager.BoxKind kind)
        {
            // Free shows only the free text. Video shows the open text with the video icon. Dublon
            // shows the open text, the coin text and the coin icon. A kind without a case leaves
            // the current look unchanged.
            switch (kind)
            {
                case BoxesWindowManager.BoxKind.Free:
                {
                    _freeText.gameObject.SetActive(true);
                    _openText.gameObject.SetActive(false);
                    _coinText.gameObject.SetActive(false);
                    _coinImage.gameObject.SetActive(false);
                    _videoImage.gameObject.SetActive(false);
                    break;
                }

                case BoxesWindowManager.BoxKind.Video:
                {
                    _freeText.gameObject.SetActive(false);
                    _openText.gameObject.SetActive(true);
                    _coinText.gameObject.SetActive(false);
                    _coinImage.gameObject.SetActive(false);
                    _videoImage.gameObject.SetActive(true);
                    break;
                }

                case BoxesWindowManager.BoxKind.Dublon:
                {
                    _freeText.gameObject.SetActive(false);
                    _openText.gameObject.SetActive(true);
                    _coinText.gameObject.SetActive(true);
                    _coinImage.gameObject.SetActive(true);
                    _videoImage.gameObject.SetActive(false);
                    break;
                }
            }
        }

        public void SetLocalization(string textFree, string textOpen)
        {
            _freeText.text = textFree;
            _openText.text = textOpen;
        }

        public void SetCost(int cost)
        {
            // A NullReferenceException, as when _coinText is unassigned, is logged instead of
            // thrown, so callers such as RefreshButton keep going.
            try
            {
                _coinText.text = cost.ToString();
            }
            catch (NullReferenceException ex)
            {
                Debug.Log($"Error = {ex.Message}");
            }
        }
    }
}
