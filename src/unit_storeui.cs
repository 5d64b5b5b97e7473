using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

// A unit offer in the shop. storemanager sets price and thisunit, then calls setting();
// hovering the card shows the unit in the shop's Exui panel.
public class unit_storeui : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public float price;
    public TextMeshProUGUI pricetext;
    public Unitstate thisunit;
    public Image icon;
    public TextMeshProUGUI unitname;

    public void setting()
    {
        icon.sprite = thisunit.img;
        unitname.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisunit.name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        pricetext.text = price.ToString();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        storemanager.Instance.Exui.gameObject.SetActive(true);
        storemanager.Instance.Exui.setting(thisunit);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        storemanager.Instance.Exui.gameObject.SetActive(false);
    }
}
