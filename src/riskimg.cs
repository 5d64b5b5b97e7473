/*
 * Plays the Animator's "On" trigger when the pointer enters this UI element and "Off" when it
 * leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class riskimg : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        GetComponent<Animator>().SetTrigger("On");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GetComponent<Animator>().SetTrigger("Off");
    }
}
