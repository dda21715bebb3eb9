/*
 * Shows one island reward as an icon and an amount string, displayed exactly as passed in.
 */
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    public class UIIslandRewardCell : MonoBehaviour
    {
        [SerializeField]
        private Image _image;

        [SerializeField]
        private Text _count;

        [SerializeField]
        private CanvasGroup _canvas;

        public void Set(string icon, string amount)
        {
            _image.SetSprite(icon);
            _count.text = amount;
        }
    }
}
