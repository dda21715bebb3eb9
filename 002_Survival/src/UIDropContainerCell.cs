/*
 * One row in a container display. Set shows the item's icon, count and name and tints only the
 * count text; Clear hides the icon and blanks both texts.
 */
using Containers.Models;
using Acme.Helpers;
using Survival.Helpers;
using Survival.Signals;
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Zenject;

public class UIDropContainerCell : MonoBehaviour
{
    [SerializeField] private Image _icon;
    [SerializeField] private Text _count;
    [SerializeField] private Text _name;

    public void Set(Sprite sprite, int count, string name, Color countColor)
    {
        _icon.enabled = true;
        _icon.sprite = sprite;
        _count.text = count.ToString();
        _name.text = name;
        _count.color = countColor;

    }

    public void Clear()
    {
        // Clear leaves the count color as it was; the next Set always overwrites it.
        _icon.enabled = false;
        _count.text = string.Empty;
        _name.text = string.Empty;
    }

   
}
