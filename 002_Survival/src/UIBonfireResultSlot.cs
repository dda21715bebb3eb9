/*
 * Shows a finished bonfire product's icon and count, and hands the item to the
 * ItemObjectFindDescription cached in Awake from the same object, so Awake must run before Set.
 */
using InteractableDescription.Views;
using Other.UISupport;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;

public class UIBonfireResultSlot : MonoBehaviour
{
    [SerializeField]
    private Image _image;

    [SerializeField]
    private Text _count;

    private ItemObjectFindDescription _description;

    private void Awake()
    {
        _description = GetComponent<ItemObjectFindDescription>();
    }

    public void Set(Item item, int count = 1)
    {
        _image.SetSprite(item.Icon);
        _count.text = count.ToString();
        _description.SetItem(item);
    }
}
