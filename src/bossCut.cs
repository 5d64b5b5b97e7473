/*
 * Fills a boss intro card from a bossEX entry: localized name and description, background color
 * and icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;


public class bosscut : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Ex;
    public Image colorBack;
    public Image icon;

    public void setting(bossEX bossex)
    {
        // Both strings come from the MyTable string table, in the locale at index
        // EscManager.Instance.localcount.
        Name.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", bossex.name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", bossex.ex, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        colorBack.color = bossex.color;
        icon.sprite = bossex.icon;
    }
}
