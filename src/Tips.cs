/*
 * On each enable, shows the localized text from MyTable for a random key in tiptext, using the
 * locale at EscManager.Instance.localcount.
 */
using UnityEngine;
using UnityEngine.Localization.Settings;

public class Tips : MonoBehaviour
{
    public string[] tiptext;
    void OnEnable()
    {
        GetComponent<TMPro.TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", tiptext[Random.Range(0, tiptext.Length)], LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
    }
}
