/*
 * A button in the building panel that shows one building's icon and, on hover or selection, writes
 * that building's localized name and description into BuildingManager's shared text fields,
 * clearing them again on exit or deselect. Each time it is enabled it copies the icon and prefab
 * from its building data and tints the button white or gray depending on btnins. setOn opens the
 * Realbuy panel when btnins is set, the selected button is not powered up and building points
 * remain, and opens the nomoney panel when no points remain.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using Febucci.UI;

public class BudilingUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    public buildingex thisBuilding;
    public bool powerup;
    //오브젝트
    public GameObject thispre;
    //아이콘
    public Image icon;
    //부모 오브젝트
    public GameObject parent;
    //자식 오브젝트
    public System.Collections.Generic.List<GameObject> childs;
    //파워업 하면 켜지는 오브젝트들
    public GameObject powerongreen;

    /// <summary>
    /// btnins controls both the tint chosen in OnEnable and whether setOn does anything at all.
    /// </summary>
    public bool btnins;
    /// <summary>
    /// OnEnable runs every time the object is activated, so the icon, prefab and tint are refreshed
    /// on each activation, not just once.
    /// </summary>
    private void OnEnable()
    {
        icon.sprite = thisBuilding.icon;
        thispre = thisBuilding.thispre;
        if (btnins)
        {
            // Button.colors returns a ColorBlock struct copy, so the change only takes effect
            // because the modified copy is assigned back.
            var scolor = GetComponent<Button>().colors;

            scolor.normalColor = Color.white;
            GetComponent<Button>().colors = scolor;
        }
        else
        {
            var scolor = GetComponent<Button>().colors;

            scolor.normalColor = Color.gray;
            GetComponent<Button>().colors = scolor;
        }

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Both fields are shared by every building button, so clearing them here keeps one
        // button's text from lingering after the pointer leaves.
        BuildingManager.Instance.builduiname.text = string.Empty;
        BuildingManager.Instance.builduiex.text = string.Empty;
    }

    public void setOn()
    {
        if (btnins)
        {
            // The powerup flag is read from whatever EventSystem currently has selected, not from
            // this component's own field.
            if (!EventSystem.current.currentSelectedGameObject.GetComponent<BudilingUI>().powerup)
            {
                // A buildingPoint of zero or below shows the nomoney panel instead of Realbuy.
                if (BuildingManager.Instance.buildingPoint > 0)
                {
                    // The selected button is stored on BuildingManager before Realbuy is shown.
                    BuildingManager.Instance.btn = EventSystem.current.currentSelectedGameObject;
                    BuildingManager.Instance.Realbuy.SetActive(true);
                }
                else
                {
                    BuildingManager.Instance.nomoney.SetActive(true);
                }
            }
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The Name and Ex keys are looked up in "MyTable" for the locale at index localcount in
        // the available locales; OnSelect repeats the same lookup, so selecting with keyboard or
        // gamepad shows the same text as hovering.
        BuildingManager.Instance.builduiname.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisBuilding.Name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        BuildingManager.Instance.builduiex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisBuilding.Ex, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
    }

    public void OnSelect(BaseEventData eventData)
    {
        BuildingManager.Instance.builduiname.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisBuilding.Name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        BuildingManager.Instance.builduiex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisBuilding.Ex, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        BuildingManager.Instance.builduiname.text = string.Empty;
        BuildingManager.Instance.builduiex.text = string.Empty;
    }
}
