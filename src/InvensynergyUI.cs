using UnityEngine;
using UnityEngine.EventSystems;

// On an inventory slot's team or job badge: unitUI.iconSet writes the slot unit's team and job here,
// and hovering hands them to the badge's synergyUI so its tooltip shows that unit's synergy.
public class InvensynergyUI : MonoBehaviour, IPointerEnterHandler
{
    public team team;
    public Job job;

    public void OnPointerEnter(PointerEventData eventData)
    {
        synergyUI synergy = GetComponent<synergyUI>();
        synergy.team = team;
        synergy.job = job;
        synergy.select();
    }
}
