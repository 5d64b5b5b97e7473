using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// An item offer in the shop, priced in gems. storemanager sets price, the tle colour and thisitem,
// then calls setting(); hovering or selecting the card opens the item tooltip.
public class ArtifactUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    public int price;
    // Coloured by rarity.
    public Graphic tle;
    public item thisitem;
    public Image icon;
    public TextMeshProUGUI pricetext;

    public void setting()
    {
        icon.sprite = thisitem.icon;
        pricetext.text = price.ToString();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ItemManager.Instance.itemexON(thisitem, transform, false);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ItemManager.Instance.ItemExuiUI.SetActive(false);
    }

    // Keyboard or gamepad selection does the same as hovering.
    public void OnSelect(BaseEventData eventData)
    {
        ItemManager.Instance.itemexON(thisitem, transform, false);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        ItemManager.Instance.ItemExuiUI.SetActive(false);
    }
}
