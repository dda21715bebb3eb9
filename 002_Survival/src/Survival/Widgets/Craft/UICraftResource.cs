/*
 * Shows one craft ingredient as an icon with an owned/required counter. Set activates the object
 * first, so a cell hidden by Deactivate reappears on the next Set. ShowEmpty only makes the icon
 * transparent and clears the label, leaving the object active.
 */
using Acme.Helpers;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Widgets.Craft
{
    public class UICraftResource : MonoBehaviour
    {
        [SerializeField]
        private Image _icon;

        [SerializeField]
        private Text _label;

        public void Deactivate()
        {
            gameObject.Deactivate();
        }

        public void Set(string sprite, int require, int total)
        {
            gameObject.Activate();
            _icon.SetSprite(sprite);
            // With total 2 and require 5, the icon is drawn at 70% opacity and the label reads
            // "2/5" with the 2 in red. With total 5 or more, the icon is plain white and the label
            // is uncoloured.
            if (require > total)
            {
                _icon.color = new Color(1, 1, 1, 0.7f);
                _label.text = "<color=#ff0000ff>" + total + "</color>" + "/" + require;
            }
            else
            {
                _icon.color = Color.white;
                _label.text = total + "/" + require;
            }
        }

        public void ShowEmpty()
        {
            _icon.color = new Color(1, 1, 1, 0);
            _label.text = string.Empty;
        }
    }
}
