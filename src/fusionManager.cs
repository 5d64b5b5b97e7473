/*
 * Runs a three-slot unit merge panel. Picking an inventory entry puts its unit into the first
 * empty slot, and each pick re-checks the slots to show a preview or a warning. When three copies
 * with the same name and the same level below 2 are placed, fusionGo raises the level of the
 * strongest copy and sells the other two through Unit_Board. The unitUIs list is filled from the
 * children of unituip by thisins, and invenarray re-sorts it on each enable and after each fusion.
 * Slots unitUI_one..three hold the chosen units, and select_unitui_one..three point back to the
 * picked entries, whose fusioncheck flag stops the same entry being picked twice.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

/// <summary>
/// Plain serializable record, so Unity can edit its fields in the Inspector.
/// </summary>
[Serializable]
public class bossEX
{
    public string name;
    public string ex;
    public Color color;
    public Sprite icon;
}
public class fusionManager : MonoBehaviour
{
    public GameObject newfueff;
    public unitUI powerupunit;
    public GameObject fueff;
    public GameObject[] fusion_part;
    public TMPro.TextMeshProUGUI afterskillname;
    public TMPro.TextMeshProUGUI afterskillex;
    public TMPro.TextMeshProUGUI afterattack;
    public TMPro.TextMeshProUGUI beforeskillname;
    public TMPro.TextMeshProUGUI beforeskillex;
    public TMPro.TextMeshProUGUI beforeattack;
    public GameObject after;
    public GameObject before;

    public GameObject afterstarone;
    public GameObject afterstartwo;
    public GameObject beforestarone;
    public GameObject beforestartwo;
    public GameObject notfuone;
    public GameObject notfutwo;
    public unitUI unitUI_one;
    public unitUI unitUI_two;
    public unitUI unitUI_three;
    public Button fusionbtn;

    public unitUI select_unitui_one;
    public unitUI select_unitui_two;
    public unitUI select_unitui_three;
    /// <summary>
    /// Singleton handle that fusionGo, other scripts and the duplicate checks in Awake and thisins
    /// rely on.
    /// </summary>
    public static fusionManager Instance { get; private set; }
    /// <summary>
    /// The first instance keeps Instance and any later duplicate destroys its whole GameObject. The
    /// slots are then cleared, because fusionSet treats a null thisUnit as an empty slot.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;

        unitUI_one.thisUnit = null;
        unitUI_two.thisUnit = null;
        unitUI_three.thisUnit = null;
    }
    public GameObject unituip;
    public List<unitUI> unitUIs;

    public unitUI select_unitUI;

    /// <summary>
    /// Collects the unitUI component of every child of unituip in sibling order. invenarray reads
    /// unitUIs[0], so this list needs at least one entry before the panel is enabled.
    /// </summary>
    public void thisins()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        for (int i = 0; i < unituip.transform.childCount; i++)
        {
            unitUIs.Add(unituip.transform.GetChild(i).gameObject.GetComponent<unitUI>());
        }

        Instance = this;
    }

    private void OnEnable()
    {
        invenarray();
    }

    /// <summary>
    /// Each of the three parts starts at its slot and moves to pos over one second. SetUpdate(true)
    /// makes every tween run on unscaled time, so they still play while Time.timeScale is 0.
    /// </summary>
    public void fusionEff(Vector3 pos)
    {
        for (int i = 0; i < 3; i++)
        {
            // The lambda captures a per-iteration copy, because the for variable i is shared and
            // would read 3 when the callbacks fire.
            int index = i;
            switch (i)
            {
                case 0:
                    fusion_part[i].transform.position = unitUI_one.transform.position;
                    break;
                case 1:
                    fusion_part[i].transform.position = unitUI_two.transform.position;
                    break;
                case 2:
                    fusion_part[i].transform.position = unitUI_three.transform.position;
                    break; 
            }
            fusion_part[i].SetActive(true);
            // Each part's completion hides that part and replays fueff at pos, so fueff is started
            // once per part.
            fusion_part[i].transform.DOMove(pos, 1f).SetUpdate(true).OnComplete(()=> 
            {
                fusion_part[index].SetActive(false);
                fueff.SetActive(true);
                fueff.transform.position = pos;
                // Scale and colour are saved before growing to 3 and fading to clear, so the final
                // callback can put fueff back to its starting look for the next play.
                Vector3 scale = fueff.transform.localScale;
                Color c = fueff.GetComponent<Image>().color;
                fueff.transform.DOScale(3, 1f).SetUpdate(true);
                fueff.GetComponent<Image>().DOColor(Color.clear, 1f).OnComplete(() =>
                {
                    fueff.SetActive(false);
                    fueff.transform.localScale = scale;
                    fueff.GetComponent<Image>().color = c;
                }).SetUpdate(true);
            }).SetUpdate(true);
        }
    }

    public void invenarray()
    {
        // Filled entries sort by rare descending, then name ascending, then Lv descending. For
        // example, rare 3 "A" Lv 1, rare 3 "A" Lv 0 and rare 2 "B" end up in that order.
        var unitsWithValue = unitUIs.Where(ui => ui.thisUnit != null).OrderByDescending(ui =>  ui.thisUnit.rare).ThenBy(ui => ui.thisUnit.name).ThenByDescending(ui => ui.thisUnit.Lv).ToList();
        // Entries with an empty name count as free and are placed after every filled one.
        var emptyUnits = unitUIs.Where(ui => ui.thisUnit.name == string.Empty).ToList();

        List<unitUI> combined = new List<unitUI>();
        combined.AddRange(unitsWithValue);
        combined.AddRange(emptyUnits);

        for(int i = 0; i < combined.Count; i++)
        {
            // Sibling order drives the layout order, so each entry is moved to its list position.
            combined[i].transform.SetSiblingIndex(i);
        }
        // Rebuilds the parent layout at once, so the new positions show in the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(unitUIs[0].transform.parent.GetComponent<RectTransform>());
    }
    /// <summary>
    /// With ueq false, this stores a DeepCopy of unit in the first entry whose name is empty, shows
    /// its icon and returns that entry. It returns null when no entry is free or when ueq is true.
    /// </summary>
    public unitUI Setting(Unitstate unit, unitUI C_unitui, bool ueq = false)
    {
        if (!ueq)
        {
            for (int i = 0; i < unitUIs.Count; i++)
            {
                if (unitUIs[i].thisUnit.name == string.Empty)
                {
                    unitUIs[i].thisUnit = unit.DeepCopy();
                    unitUIs[i].icon.sprite = unit.img;
                    unitUIs[i].icon.enabled = true;

                    if (ueq)
                    {
                        unitUIs[i].unit_pre = select_unitUI.unit_pre;
                    }

                    // Links the entry back to its source, and fusionGo reads unit_pre and thisUnit
                    // through this link.
                    unitUIs[i].C_unitUI = C_unitui;

                    return unitUIs[i];
                }
            }
        }

        return null;
    }
    public void fusionSet()
    {

        // Warnings and both preview panels are hidden first, so each call redraws the panel from
        // the current slots.
        notfutwo.SetActive(false);
        notfuone.SetActive(false);
        after.SetActive(false);
        before.SetActive(false);

        // The clicked entry is accepted only if it holds a unit with a non-empty name and has not
        // already been picked.
        if (EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>().thisUnit != null &&
            EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>().thisUnit.name != string.Empty &&
            !EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>().fusioncheck)
        {

            // The unit goes into the first empty slot in order one, two, three. If all three slots
            // are full, the click is ignored. The slot and the entry share the same Unitstate
            // object.
            if (unitUI_one.thisUnit == null)
            {
                unitUI_one.thisUnit = EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>().thisUnit;
                select_unitui_one = EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>();
                select_unitui_one.fusioncheck = true;
                unitUI_one.fusionSet();
            }
            else if (unitUI_two.thisUnit == null)
            {
                unitUI_two.thisUnit = EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>().thisUnit;
                select_unitui_two = EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>();
                select_unitui_two.fusioncheck = true;
                unitUI_two.fusionSet();
            }
            else if (unitUI_three.thisUnit == null)
            {
                unitUI_three.thisUnit = EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>().thisUnit;
                select_unitui_three = EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>();
                select_unitui_three.fusioncheck = true;
                unitUI_three.fusionSet();
            }

        }

        // One filled slot shows the preview. Two filled slots show it only if their names match.
        // Three slots enable the button and the preview only if all names match and all levels are
        // equal and below 2. For example, Lv 0,0,1 shows notfuone, and a first slot at Lv 2 shows
        // notfutwo. Three slots with different names also show notfuone.
        bool one_thishave = unitUI_one.thisUnit != null;
        bool two_thishave = unitUI_two.thisUnit != null;
        bool three_thishave = unitUI_three.thisUnit != null;
        if (one_thishave && !two_thishave && !three_thishave)
        {
            afterbefore();
        }
        if (!one_thishave && two_thishave && !three_thishave)
        {
            afterbefore();
        }
        if (!one_thishave && !two_thishave && three_thishave)
        {
            afterbefore();
        }
        if (one_thishave && two_thishave && !three_thishave && unitUI_one.thisUnit.name == unitUI_two.thisUnit.name)
        {
            afterbefore();
        }
        if (one_thishave && !two_thishave && three_thishave && unitUI_one.thisUnit.name == unitUI_three.thisUnit.name)
        {
            afterbefore();
        }
        if (!one_thishave && two_thishave && three_thishave && unitUI_two.thisUnit.name == unitUI_three.thisUnit.name)
        {
            afterbefore();
        }
        if (one_thishave && two_thishave && three_thishave)
        {
            if (unitUI_one.thisUnit.name == unitUI_two.thisUnit.name && unitUI_three.thisUnit.name == unitUI_two.thisUnit.name)
            {
                if (unitUI_one.thisUnit.Lv < 2)
                {
                    if (unitUI_one.thisUnit.Lv == unitUI_two.thisUnit.Lv && unitUI_three.thisUnit.Lv == unitUI_two.thisUnit.Lv)
                    {
                        fusionbtn.interactable = true;
                        afterbefore();
                    }
                    else
                    {
                        notfuone.SetActive(true);
                    }
                }
                else
                {
                    notfutwo.SetActive(true);
                }
            }
            else
            {
                notfuone.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fills the two preview panels from the first filled slot. The after fields show the current
    /// level and the before fields show the next level.
    /// </summary>
    public void afterbefore()
    {
        after.SetActive(true);
        before.SetActive(true);

        afterstarone.SetActive(false);
        afterstartwo.SetActive(false);
        beforestarone.SetActive(false);
        beforestartwo.SetActive(false);

        // The preview shows the first filled slot's unit; slot one may have been released.
        Unitstate unit = unitUI_one.thisUnit ?? unitUI_two.thisUnit ?? unitUI_three.thisUnit;
        string after_ex = "";
        string before_ex = "";

        int after_multiple = 0;
        int before_multiple = 0;

        // For example, with attackpower 10, Lv 0 shows 10 and 40, and Lv 1 shows 40 and 90. At any
        // other level both keys stay empty and both attacks show 0.
        switch (unit.Lv)
        {
            case 0:
                after_ex = unit.ActiveEx;
                before_ex = unit.ActiveEx_2;
                after_multiple = 1;
                before_multiple = 4;
                afterstarone.SetActive(true);
                beforestarone.SetActive(true);
                break;
            case 1:
                after_ex = unit.ActiveEx_2;
                before_ex = unit.ActiveEx_3;
                after_multiple = 4;
                before_multiple = 9;
                afterstartwo.SetActive(true);
                beforestartwo.SetActive(true);
                break;
        }
        // Keys are looked up in "MyTable" under the locale at index
        // EscManager.Instance.localcount. The skill name is the same on both sides.
        afterskillname.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.ActiveName, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        afterskillex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", after_ex, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        afterattack.text = (unit.attackpower * after_multiple).ToString();

        beforeskillname.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.ActiveName, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        beforeskillex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", before_ex, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        beforeattack.text = (unit.attackpower * before_multiple).ToString();
    }
    public void fusionGo()
    {
        notfutwo.SetActive(false);
        notfuone.SetActive(false);

        // This needs all three selections set, which is the only case where fusionSet makes the
        // button interactable. Each attack is the placed board unit's current attackdamage when
        // unit_pre exists, otherwise the stored attackpower. For example, 12, 15 and 15 keep slot
        // two.
        float attackOne = select_unitui_one.C_unitUI.unit_pre != null ? select_unitui_one.C_unitUI.unit_pre.GetComponent<Unit>().Now_state.attackdamage : select_unitui_one.C_unitUI.thisUnit.attackpower;
        float attackTwo = select_unitui_two.C_unitUI.unit_pre != null ? select_unitui_two.C_unitUI.unit_pre.GetComponent<Unit>().Now_state.attackdamage : select_unitui_two.C_unitUI.thisUnit.attackpower;
        float attackThree = select_unitui_three.C_unitUI.unit_pre != null ? select_unitui_three.C_unitUI.unit_pre.GetComponent<Unit>().Now_state.attackdamage : select_unitui_three.C_unitUI.thisUnit.attackpower;
        float highStateAttack = Mathf.Max(attackOne, Mathf.Max(attackTwo, attackThree));

        unitUI kept;
        unitUI soldOne;
        unitUI soldTwo;

        // The kept unit is the one whose attack equals the highest, checked in slot order, so on a
        // tie slot one wins over two and two over three. The other two become soldOne and soldTwo and are sold
        // below.
        if (highStateAttack == attackOne)
        {
            kept = select_unitui_one;
            soldOne = select_unitui_two;
            soldTwo = select_unitui_three;
        }
        else if (highStateAttack == attackTwo)
        {
            kept = select_unitui_two;
            soldOne = select_unitui_one;
            soldTwo = select_unitui_three;
        }
        else
        {
            kept = select_unitui_three;
            soldOne = select_unitui_one;
            soldTwo = select_unitui_two;
        }

        // Both the inventory entry (C_unitUI) and the selection entry (kept) get their level raised
        // and their stars redrawn, so both show the new star count.
        kept.C_unitUI.thisUnit.Lv++;

        kept.thisUnit.Lv++;
        kept.starSet();

        kept.C_unitUI.starSet();

        if (kept.C_unitUI.unit_pre != null)
        {
            // The placed board unit gets its US.Lv raised and Statesetting recomputes its stats.
            // From level 2 upward, nomana is cleared and nomanacheck runs.
            kept.C_unitUI.unit_pre.GetComponent<Unit>().US.Lv = kept.C_unitUI.unit_pre.GetComponent<Unit>().US.Lv + 1;
            kept.C_unitUI.unit_pre.GetComponent<Unit>().Statesetting();
            if (kept.C_unitUI.unit_pre.GetComponent<Unit>().US.Lv >= 2)
            {
                kept.C_unitUI.unit_pre.GetComponent<Unit>().nomana = false;
                kept.C_unitUI.unit_pre.GetComponent<Unit>().nomanacheck();
            }
        }

        // Sell acts on Unit_Board.select_unitUI, so that field must be set right before each call;
        // soldOne is sold first, then soldTwo.
        Unit_Board.Instance.select_unitUI = soldOne.C_unitUI;
        Unit_Board.Instance.Sell(true);
        Unit_Board.Instance.select_unitUI = soldTwo.C_unitUI;
        Unit_Board.Instance.Sell(true);



        // Clearing fusioncheck makes the picked entries selectable again, and fusionreSet empties
        // each slot for the next merge.
        select_unitui_one.fusioncheck = false;
        select_unitui_one = null;
        unitUI_one.fusionreSet();

        select_unitui_two.fusioncheck=false;
        select_unitui_two = null;
        unitUI_two.fusionreSet();

        select_unitui_three.fusioncheck = false;
        select_unitui_three = null;
        unitUI_three.fusionreSet();

        fusionbtn.interactable = false;

        after.SetActive(false);
        before.SetActive(false);

        // The inventory is re-sorted, so the freed entries move after the filled ones and the kept
        // unit's raised level is reflected in the order.
        invenarray();

        // powerupunit shows the kept unit with its new level inside the newly shown effect.
        newfueff.SetActive(true);
        powerupunit.thisUnit = kept.thisUnit;
        powerupunit.fusionSet();
        tunext();
    }
    public void tunext()
    {
        // The tutorial only moves on when its levelCount is exactly 10. A fusion at any other
        // point leaves the tutorial unchanged.
        if (TutorialManager.Instance.levelCount == 10)
        {
            TutorialManager.Instance.NextLevel();
        }
    }

    /// <summary>
    /// Releases only the slot that was clicked. Its picked entry gets fusioncheck cleared so it can
    /// be chosen again.
    /// </summary>
    public void fusionUeq()
    {
        notfutwo.SetActive(false);
        notfuone.SetActive(false);

        if (EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>() == unitUI_one)
        {
            // The selection may already be null if an empty slot was clicked, so the flag is only
            // cleared when an entry exists.
            if (select_unitui_one != null)
            {
                select_unitui_one.fusioncheck = false;
            }
            select_unitui_one = null;
            unitUI_one.fusionreSet();
        }
        else if (EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>() == unitUI_two)
        {
            if (select_unitui_two != null)
            {
                select_unitui_two.fusioncheck = false;
            }
            select_unitui_two = null;
            unitUI_two.fusionreSet();
        }
        else if (EventSystem.current.currentSelectedGameObject.GetComponent<unitUI>() == unitUI_three)
        {
            if (select_unitui_three != null)
            {
                select_unitui_three.fusioncheck = false;
            }
            select_unitui_three = null;
            unitUI_three.fusionreSet();
        }

        // With a slot now empty, three matching units can no longer be present. The button and
        // previews are turned off until fusionSet runs again.
        fusionbtn.interactable = false;

        after.SetActive(false);
        before.SetActive(false);
    }
    /// <summary>
    /// Closing the panel releases every slot and picked entry, so reopening starts with nothing
    /// selected. It also hides newfueff so the last fusion effect is not shown on return.
    /// </summary>
    public void OnDisable()
    {
        if (select_unitui_one != null)
        {
            select_unitui_one.fusioncheck = false;
        }
        select_unitui_one = null;
        unitUI_one.fusionreSet();

        if (select_unitui_two != null)
        {
            select_unitui_two.fusioncheck = false;
        }
        select_unitui_two = null;
        unitUI_two.fusionreSet();

        if (select_unitui_three != null)
        {
            select_unitui_three.fusioncheck = false;
        }
        select_unitui_three = null;
        unitUI_three.fusionreSet();

        unitUI_one.thisUnit = null;
        unitUI_two.thisUnit = null;

        fusionbtn.interactable = false;

        after.SetActive(false);
        before.SetActive(false);
        newfueff.SetActive(false);
    }

}
