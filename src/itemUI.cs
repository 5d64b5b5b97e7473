using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// An inventory item slot; ItemManager.invenset fills or clears it (an empty slot has no item).
// Hovering a filled slot opens the inventory item tooltip at the slot.
public class itemUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image icon;
    public Image backrare;
    public item thisitem;

    public void Settting(item newitem)
    {
        thisitem = newitem;
        icon.sprite = newitem.icon;
        // Same rarity colours as the shop's item cards.
        switch (newitem.Rare)
        {
            case ItemRare.Normal:
                backrare.color = GameManager.Instance.ColorHex("#A9A9A9");
                break;
            case ItemRare.Rare:
                backrare.color = GameManager.Instance.ColorHex("#00A7AB");
                break;
            case ItemRare.Unique:
                backrare.color = GameManager.Instance.ColorHex("#BD2DFF");
                break;
            case ItemRare.Legendary:
                backrare.color = GameManager.Instance.ColorHex("#FF9600");
                break;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (thisitem != null)
        {
            ItemManager.Instance.InvenitemexON(thisitem, transform);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ItemManager.Instance.invenItemExuiUI.SetActive(false);
    }
}
