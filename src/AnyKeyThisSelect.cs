using UnityEngine;
using UnityEngine.EventSystems;

// Marks the control that keyboard or gamepad input should start from on its screen.
public class AnyKeyThisSelect : MonoBehaviour
{
    public void selectthis()
    {
        EventSystem.current.SetSelectedGameObject(gameObject);
    }
}
