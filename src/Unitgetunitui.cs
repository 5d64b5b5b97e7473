using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

// One unit offer in Unitget; Unitget sets thisunit and calls setting(), and shows selecteff when it is picked.
public class Unitgetunitui : MonoBehaviour
{
    public Unitstate thisunit;
    public GameObject selecteff;
    public Image icon;
    public TextMeshProUGUI unitname;

    public void setting()
    {
        icon.sprite = thisunit.img;
        unitname.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisunit.name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
    }
}
