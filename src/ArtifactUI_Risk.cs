using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// A reward item on a curse card (RiskUI); hovering it opens the curse item tooltip.
public class ArtifactUI_Risk : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public item thisitem;
    public Image icon;
    // Cards on the right side open the tooltip to their left.
    public bool right;

    public void setting()
    {
        icon.sprite = thisitem.icon;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ItemManager.Instance.RiskitemexON(thisitem, transform, right);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ItemManager.Instance.RiskItemExui.SetActive(false);
    }
}
