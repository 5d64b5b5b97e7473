/*
 * Hover handler for a UI icon: entering shows the synergy panel, first hiding Exui if it is open;
 * leaving hides the synergy panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class synergy_Icon : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (storemanager.Instance.Exui.gameObject.activeSelf)
        {
            storemanager.Instance.Exui.gameObject.SetActive(false);
        }
        storemanager.Instance.Synegyui.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        storemanager.Instance.Synegyui.SetActive(false);
    }
}
