/*
 * Sets a named sprite on its icon and fades the whole object through a CanvasGroup.
 */
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets
{
    /// <summary>
    /// Отображает иконку в контейнере.
    /// </summary>
    public class UIIconAcpected : MonoBehaviour
    {
        [SerializeField]
        private Image _icon;

        public void Set(string value)
        {
            _icon.SetSprite(value);
        }

        public void Alpha(float alpha)
        {
            // Looks up the CanvasGroup on every call, so one must sit on the same GameObject.
            GetComponent<CanvasGroup>().alpha = alpha;
        }
    }
}
