/*
 * Keeps a single scene-wide RiskManager and applies chosen risks. On Awake it fills its Risk
 * list's names and explanation keys from a RiskSO sheet. selectrisk sets one GameManager curse
 * value, picked by the risk's exact name. It then shows the risk's sprite and localized text, and
 * calls Allstate last so that call sees the new value.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class RiskManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static RiskManager Instance { get; private set; }

    public RiskSO riskso;

    public List<Risk> Risks;

    private void Awake()
    {
        // Copies row i of Sheet1 into the existing Risks[i], so Risks needs at least as many
        // entries as the sheet. Only Name and Ex are written, so each Risk keeps its own img. This
        // runs before the duplicate check, so a copy about to be destroyed still writes into its
        // own list.
        for (int i = 0; i < riskso.Sheet1.Count; i++)
        {
            Risks[i].Name = riskso.Sheet1[i].Name;
            Risks[i].Ex = riskso.Sheet1[i].Ex;
        }
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }
    /// <summary>
    /// Each case assigns rather than adds, so picking a curse again replaces its earlier value: the
    /// Lv1 and then the Lv2 case of the first name set spawn_C to 0.1 and then 0.5. A name that
    /// matches no case changes no field, but the display and Allstate below still run.
    /// </summary>
    public void selectrisk(string name, Risk thisrisk)
    {
        switch (name)
        {
            case "증식 저주 Lv1":
                GameManager.Instance.spawn_C = 0.1f;
                break;
            case "체력 저주 Lv1":
                GameManager.Instance.HP_C = 0.1f;
                break;
            case "가속 저주 Lv1":
                GameManager.Instance.Fast_C = 0.3f;
                break;
            case "시간의 저주 Lv1":
                GameManager.Instance.Time_C_Check = 0.1f;
                break;
            case "연기의 저주 Lv1":
                GameManager.Instance.fog_C_Check = 0.2f;
                break;
            case "저속 저주 Lv1":
                GameManager.Instance.rush_C_Check = 0.3f;
                break;
            case "중력장의 저주 Lv1":
                // Unlike the other curses, this value falls as the level rises: 0.7, 0.5, then
                // 0.2.
                GameManager.Instance.gravit_C = 0.7f;
                break;
            case "빈곤의 저주 Lv1":
                GameManager.Instance.Pool_C = 0.05f;
                break;
            case "마나의 저주 Lv1":
                GameManager.Instance.Mana_C = 0.2f;
                break;
            case "증식 저주 Lv2":
                GameManager.Instance.spawn_C = 0.5f;
                break;
            case "체력 저주 Lv2":
                GameManager.Instance.HP_C = 0.2f;
                break;
            case "가속 저주 Lv2":
                GameManager.Instance.Fast_C = 0.7f;
                break;
            case "시간의 저주 Lv2":
                GameManager.Instance.Time_C_Check = 0.3f;
                break;
            case "연기의 저주 Lv2":
                GameManager.Instance.fog_C_Check = 0.3f;
                break;
            case "저속 저주 Lv2":
                GameManager.Instance.rush_C_Check = 0.5f;
                break;
            case "중력장의 저주 Lv2":
                GameManager.Instance.gravit_C = 0.5f;
                break;
            case "빈곤의 저주 Lv2":
                GameManager.Instance.Pool_C = 0.1f;
                break;
            case "마나의 저주 Lv2":
                GameManager.Instance.Mana_C = 0.4f;
                break;
            case "증식 저주 Lv3":
                GameManager.Instance.spawn_C = 1f;
                break;
            case "체력 저주 Lv3":
                GameManager.Instance.HP_C = 0.3f;
                break;
            case "가속 저주 Lv3":
                GameManager.Instance.Fast_C = 1f;
                break;
            case "시간의 저주 Lv3":
                GameManager.Instance.Time_C_Check = 0.5f;
                break;
            case "연기의 저주 Lv3":
                GameManager.Instance.fog_C_Check = 0.4f;
                break;
            case "저속 저주 Lv3":
                GameManager.Instance.rush_C_Check = 0.8f;
                break;
            case "중력장의 저주 Lv3":
                GameManager.Instance.gravit_C = 0.2f;
                break;
            case "빈곤의 저주 Lv3":
                GameManager.Instance.Pool_C = 0.15f;
                break;
            case "마나의 저주 Lv3":
                GameManager.Instance.Mana_C = 0.6f;
                break;
        }
        GameManager.Instance.riskimg.sprite = thisrisk.img;
        // The locale is picked by index, EscManager's localcount, from the available locales. The
        // risk's Name and Ex act as keys into the MyTable string table.
        GameManager.Instance.riskexName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisrisk.Name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        GameManager.Instance.riskexEx.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisrisk.Ex, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        GameManager.Instance.Allstate();
    }
}
