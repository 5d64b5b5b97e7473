/*
 * Shows ui while the pointer is over this object or while it is selected through UI navigation,
 * and hides it on pointer exit or deselect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class exuion : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    public GameObject ui;
    public void OnPointerEnter(PointerEventData eventData)
    {
        ui.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ui.SetActive(false);
    }

    public void OnSelect(BaseEventData eventData)
    {
        ui.SetActive(true);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        ui.SetActive(false);
    }

}
