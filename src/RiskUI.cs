/*
 * Drives one risk card in the store. Setting draws a random risk from a nine-entry band of
 * RiskManager's list chosen by lv, and fills one to three artifact slots with random Normal items.
 * itemset filters ItemManager's items by rarity and ownership, and keeps a rune item only if its
 * job or team synergy is active. Each drawn item goes into storemanager's riskhave_item, so later
 * slots skip it. Every card's Selectui overlay is shown on enable and hidden only on the selected
 * card, and hovering fades the overlay's first child out and back.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class RiskUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject Selectui;
    public UnityEngine.UI.Image riskimg;
    public TextMeshProUGUI Riskname;
    public TextMeshProUGUI RiskEx;
    /// <summary>
    /// itemset(count, ...) fills indexes 0 to count-1, so this array needs at least count entries.
    /// </summary>
    public ArtifactUI_Risk[] artifactUI_Risks;
    public Risk thisrisk;
    public int lv;
    /// <summary>
    /// Candidate items for itemset; cleared once per itemset call, not once per slot.
    /// </summary>
    List<item> state = new List<item>();
    /// <summary>
    /// Returns true at the first synergy found with check set. It looks for a synergyJob for
    /// thisjob when job is true, then a synergyteam for thisteam when team is true. The enum
    /// argument whose flag is false is not read, and with both flags false the result is false.
    /// </summary>
    public bool S_check_ON(bool job, Job thisjob, bool team, team thisteam)
    {
        if (job)
        {
            foreach (synergyJob Sj in GameManager.Instance.synergyJobs)
            {
                if (Sj.job == thisjob && Sj.check)
                {
                    return true;
                }
            }
        }
        if (team)
        {
            foreach (synergyteam St in GameManager.Instance.synergyteams)
            {
                if (St.team == thisteam && St.check)
                {
                    return true;
                }
            }
 
        }
        return false;
    }

    public void itemset(int count, ItemRare newrere)
    {
        // The clear happens only here, so each later slot appends the eligible items on top of the
        // entries from earlier passes. Those older entries include items drawn by earlier slots,
        // which is why the draw below keeps rejecting names already in riskhave_item.
        state.Clear();
        for (int j = 0; j < count; j++)
        {
            artifactUI_Risks[j].gameObject.SetActive(true);
            foreach (item data in ItemManager.Instance.items)
            {
                // An item qualifies only if its rarity matches and its name is absent from the
                // owned items, storehave_state and riskhave_item. riskhave_item grows as slots
                // fill, so slot 2 cannot newly add the item slot 1 drew.
                if (newrere == data.Rare
                        && ItemManager.Instance.haveitems.Find(obj => obj.Name == data.Name) == null
                        && storemanager.Instance.storehave_state.Find(obj => obj.Name == data.Name) == null
                        && storemanager.Instance.riskhave_item.Find(obj => obj.Name == data.Name) == null)
                {
                    state.Add(data);
                    // Rune items are added first and removed again unless the synergy named in
                    // their case is active; items with other names stay.
                    switch (data.Name)
                    {
                        case "저주의 룬":
                            if (!S_check_ON(true, Job.저주, false, team.저승))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "상인의 룬":
                            if (!S_check_ON(true, Job.상인, false, team.저승))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "분쇄의 룬":
                            if (!S_check_ON(true, Job.분쇄자, false, team.저승))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "정비의 룬":
                            if (!S_check_ON(true, Job.정비사, false, team.저승))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "전사의 룬":
                            if (!S_check_ON(true, Job.전사, false, team.저승))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "속도의 룬":
                            if (!S_check_ON(true, Job.속도광, false, team.저승))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "초월의 룬":
                            if (!S_check_ON(true, Job.초월자, false, team.저승))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "저승의 룬":
                            if (!S_check_ON(false, Job.저주, true, team.저승))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "던전의 룬":
                            if (!S_check_ON(false, Job.저주, true, team.던전))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "판타지 룬":
                            if (!S_check_ON(false, Job.저주, true, team.판타지))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "이계의 룬":
                            if (!S_check_ON(false, Job.저주, true, team.이계인))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "연주의 룬":
                            if (!S_check_ON(false, Job.저주, true, team.연주자))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "함정의 룬":
                            if (!S_check_ON(false, Job.저주, true, team.함정))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "황야의 룬":
                            if (!S_check_ON(false, Job.저주, true, team.황야))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "기사의 룬":
                            if (!S_check_ON(false, Job.저주, true, team.기사))
                            {
                                state.Remove(data);
                            }
                            break;
                        case "이상한 룬":
                            if (!S_check_ON(false, Job.저주, true, team.이상현상))
                            {
                                state.Remove(data);
                            }
                            break;
                    }
                }
            }
            item ransItem = new item();
            // Redraws while the pick's name is already in riskhave_item. After 501 redraws it
            // gives up and uses the fallback item found by name, as it also does when state is
            // empty. That fallback is the entry from ItemManager's list as found, while regular
            // picks are DeepCopy results.
            if (state.Count > 0)
            {
                int tries = 0;
                ransItem = state[Random.Range(0, state.Count)].DeepCopy();
                while (storemanager.Instance.riskhave_item.Find(obj => obj.Name == ransItem.Name) != null)
                {
                    ransItem = state[Random.Range(0, state.Count)].DeepCopy();
                    tries++;
                    if (tries > 500)
                    {
                        ransItem = ItemManager.Instance.items.Find(obj => obj.Name == "작은 고기");
                        break;
                    }
                }
            }
            else
            {
                ransItem = ItemManager.Instance.items.Find(obj => obj.Name == "작은 고기");
            }
            // Tints child 2 of the slot by the requested rarity, not by the item's own, so a
            // fallback slot still shows the requested colour.
            switch (newrere)
            {
                case ItemRare.Normal:
                    artifactUI_Risks[j].transform.GetChild(2).GetComponent<Image>().color = GameManager.Instance.ColorHex("#A9A9A9");
                    break;
                case ItemRare.Rare:
                    artifactUI_Risks[j].transform.GetChild(2).GetComponent<Image>().color = GameManager.Instance.ColorHex("#00A7AB");
                    break;
                case ItemRare.Unique:
                    artifactUI_Risks[j].transform.GetChild(2).GetComponent<Image>().color = GameManager.Instance.ColorHex("#BD2DFF");
                    break;
                case ItemRare.Legendary:
                    artifactUI_Risks[j].transform.GetChild(2).GetComponent<Image>().color = GameManager.Instance.ColorHex("#FF9600");
                    break;
            }
            // The slot gets its item before setting() runs. The item is added to riskhave_item
            // only afterwards, and the next slot's filter sees it.
            artifactUI_Risks[j].thisitem = ransItem;
            artifactUI_Risks[j].setting();
            storemanager.Instance.riskhave_item.Add(ransItem);
        }
    }



    public void Setting()
    {

        // Hides every slot first; itemset re-shows only the first one, two or three, so slots left
        // from an earlier call stay hidden.
        for (int j = 0; j < artifactUI_Risks.Length; j++) { 
            artifactUI_Risks[j].gameObject.SetActive(false);
        }
        // This draw is never read.
        _ = Random.value;
        List<Risk> ranRisks = new List<Risk>();
        // lv 0, 1 and 2 take Risks indexes 0–8, 9–17 and 18–26 and fill 1, 2 and 3 slots, so lv 2
        // needs at least 27 risks. Any other lv leaves thisrisk unchanged and shows no slots, yet
        // the text below still reads thisrisk.
        switch (lv)
        {
            case 0:
                ranRisks.Add(RiskManager.Instance.Risks[0]);
                ranRisks.Add(RiskManager.Instance.Risks[1]);
                ranRisks.Add(RiskManager.Instance.Risks[2]);
                ranRisks.Add(RiskManager.Instance.Risks[3]);
                ranRisks.Add(RiskManager.Instance.Risks[4]);
                ranRisks.Add(RiskManager.Instance.Risks[5]);
                ranRisks.Add(RiskManager.Instance.Risks[6]);
                ranRisks.Add(RiskManager.Instance.Risks[7]);
                ranRisks.Add(RiskManager.Instance.Risks[8]);
                thisrisk = ranRisks[Random.Range(0, ranRisks.Count)];
                itemset(1, ItemRare.Normal);
                break;
            case 1:
                {
                    ranRisks.Add(RiskManager.Instance.Risks[9]);
                    ranRisks.Add(RiskManager.Instance.Risks[10]);
                    ranRisks.Add(RiskManager.Instance.Risks[11]);
                    ranRisks.Add(RiskManager.Instance.Risks[12]);
                    ranRisks.Add(RiskManager.Instance.Risks[13]);
                    ranRisks.Add(RiskManager.Instance.Risks[14]);
                    ranRisks.Add(RiskManager.Instance.Risks[15]);
                    ranRisks.Add(RiskManager.Instance.Risks[16]);
                    ranRisks.Add(RiskManager.Instance.Risks[17]);
                    thisrisk = ranRisks[Random.Range(0, ranRisks.Count)];
                    itemset(2, ItemRare.Normal);
                    break;
                }
            case 2:
                {
                    ranRisks.Add(RiskManager.Instance.Risks[18]);
                    ranRisks.Add(RiskManager.Instance.Risks[19]);
                    ranRisks.Add(RiskManager.Instance.Risks[20]);
                    ranRisks.Add(RiskManager.Instance.Risks[21]);
                    ranRisks.Add(RiskManager.Instance.Risks[22]);
                    ranRisks.Add(RiskManager.Instance.Risks[23]);
                    ranRisks.Add(RiskManager.Instance.Risks[24]);
                    ranRisks.Add(RiskManager.Instance.Risks[25]);
                    ranRisks.Add(RiskManager.Instance.Risks[26]);
                    thisrisk = ranRisks[Random.Range(0, ranRisks.Count)];
                    itemset(3, ItemRare.Normal);
                    break;
                }
        }
        Riskname.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisrisk.Name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        RiskEx.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisrisk.Ex, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        riskimg.sprite = thisrisk.img;
    }
    /// <summary>
    /// Shows the overlay on every card in Riskuis and then hides it on this one, so only this card
    /// looks selected. The card becomes GameManager's SelectRiskUI, and the next-wave button is
    /// enabled and given focus.
    /// </summary>
    public void SelectRiskUI()
    {
        for (int k = 0; k < storemanager.Instance.Riskuis.Length; k++)
        {
            storemanager.Instance.Riskuis[k].Selectui.SetActive(true);
        }
        Selectui.SetActive(false);
        GameManager.Instance.SelectRiskUI = this;
        GameManager.Instance.NextWavebtn.interactable = true;
        GameManager.Instance.NextWavebtn.GetComponent<AnyKeyThisSelect>().selectthis();
    }

    /// <summary>
    /// Re-shows every card's overlay whenever a card is enabled, clearing any earlier selection
    /// look; storemanager.Instance must already exist.
    /// </summary>
    private void OnEnable()
    {
        for(int i = 0; i < storemanager.Instance.Riskuis.Length; i++)
        {
            storemanager.Instance.Riskuis[i].Selectui.SetActive(true);
        }
    }
    /// <summary>
    /// Overlay colour saved on hover and restored on exit.
    /// </summary>
    Color saveco;
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Saves the colour before fading; a fade still running is stopped and the colour saved
        // before it stays, so a quick hover never saves a partly faded one.
        if (Selectui.transform.GetChild(0).GetComponent<Image>().DOKill() == 0)
            saveco= Selectui.transform.GetChild(0).GetComponent<Image>().color;
        // Fades the overlay image to fully transparent over half a second.
        Selectui.transform.GetChild(0).GetComponent<Image>().DOColor(Color.clear, 0.5f);
    }

    /// <summary>
    /// Stops a running fade so two tweens don't fight, then fades back over half a second to the
    /// colour saved on enter.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        Selectui.transform.GetChild(0).GetComponent<Image>().DOKill();
        Selectui.transform.GetChild(0).GetComponent<Image>().DOColor(saveco, 0.5f);
    }
}
