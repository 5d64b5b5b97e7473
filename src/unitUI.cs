/*
 * Drives one unit slot in the placement UI, either an inventory slot or a board slot, and keeps
 * its icon, level stars, rarity marks and synergy icons in step with the Unitstate it holds.
 * Clicking a board slot while Unit_Board.Instance.Eqstart is set places the unit from the selected
 * inventory slot (Unit_Board.Instance.select_unitUI) onto the board. If the board slot is already
 * filled, the two units are swapped. Otherwise clicking opens the info panel. Holding a board slot
 * for over 0.2 seconds hands it to Unit_Board as the drag source. Paired slots point at each other
 * through C_unitUI, and the board's unit count, GameManager's unit lists and the synergy state are
 * updated with every placement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pointer down starts the hold timer that Update turns into a drag; pointer up only plays the
/// click sound.
/// </summary>
public class unitUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// True for inventory slots; only these show the rarity marks and the team and job icons.
    /// </summary>
    public bool inven;
    /// <summary>
    /// Rarity marks, one per rarity case in starSet, shown only when inven is set.
    /// </summary>
    public GameObject rare_one;
    public GameObject rare_two;
    public GameObject rare_three;
    public GameObject rare_four;

    /// <summary>
    /// Scrolls the board list to the fixed vertical offset deltaY and keeps the current horizontal
    /// position.
    /// </summary>
    public void ScrollTo()
    {
        var pos = content.anchoredPosition;
        pos = new Vector2(pos.x, deltaY);
        content.anchoredPosition = pos;
    }

    /// <summary>
    /// Holds the slot's unit data. A name of string.Empty marks the slot as empty for every name
    /// check below.
    /// </summary>
    public Unitstate thisUnit;
    public Image icon;

    /// <summary>
    /// True for board slots. selectthis and OnPointerDown branch on this flag.
    /// </summary>
    public bool thisboard_IN;

    /// <summary>
    /// Scene object of the unit placed from this slot, or null. Board slots hand it to and from the
    /// selected inventory slot.
    /// </summary>
    public GameObject unit_pre;
    /// <summary>
    /// World position where this board slot spawns or moves its unit.
    /// </summary>
    public Vector3 spawnpos;

    /// <summary>
    /// Partner slot, kept two-way: whenever selectthis relinks it, the partner's C_unitUI is set
    /// back to this slot.
    /// </summary>
    public unitUI C_unitUI;
    public bool fusioncheck;
    private void Start()
    {
        // The scroll content is the first child of the first child of the board's unis_borad, so
        // ScrollTo needs Start to have run.
        content = Unit_Board.Instance.unis_borad.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();
    }
    public GameObject star_one;
    public GameObject star_two;
    public GameObject star_three;

    public Color one;
    public Color two;
    public Color three;

    public GameObject setui;
    /// <summary>
    /// Refreshes the slot's visuals from thisUnit: hides all stars, shows one, tints the background
    /// by rarity, then refreshes the synergy icons.
    /// </summary>
    public void starSet()
    {
        star_one.SetActive(false);
        star_two.SetActive(false);
        star_three.SetActive(false);

        // Lv 0, 1 and 2 each show their own single star object; any other level leaves all three
        // stars hidden.
        switch (thisUnit.Lv)
        {
            case (0):
                star_one.SetActive(true);
                break;
            case (1):
                star_two.SetActive(true);
                break;
            case (2):
                star_three.SetActive(true);
                break;
        }
        
        setui.SetActive(true);
        // Inventory slots clear every rarity mark first, so only the mark for the current rarity
        // stays visible.
        if (inven)
        {
            rare_one.SetActive(false);
            rare_two.SetActive(false);
            rare_three.SetActive(false);
            rare_four.SetActive(false);
        }
        // The background tint is set for all slots, but only inventory slots turn on a rarity
        // mark. A rarity outside these four cases keeps the previous tint.
        switch (thisUnit.rare)
        {
            case rare.일반:
                backrare.color = Color.grey;
                if (inven)
                {
                    rare_one.SetActive(true);
                }
                break;
            case rare.희귀:
                backrare.color = GameManager.Instance.ColorHex("#84FFFB");
                if (inven)
                {
                    rare_two.SetActive(true);
                }
                break;
            case rare.전설:
                backrare.color = GameManager.Instance.ColorHex("#FFDB83");
                if (inven)
                {
                    rare_three.SetActive(true);
                }
                break;
            case rare.보스:
                backrare.color = GameManager.Instance.ColorHex("#FF006A");
                if (inven)
                {
                    rare_four.SetActive(true);
                }
                break;
        }
        iconSet();
    }
    /// <summary>
    /// When set, placing a unit in this slot applies the matching Unit_Board wall buff, and
    /// removing it takes the buff off again.
    /// </summary>
    public bool wallpowerup_one;
    public bool wallpowerup_two;
    public Image backrare;
    public Image teamicon;
    public Image jobicon;

    /// <summary>
    /// Copies the team and job sprites from the first child Image of the matching GameManager
    /// synergy panel. It also passes team and job to an InvensynergyUI on the icons' grandparent,
    /// if that component is present.
    /// </summary>
    public void iconSet()
    {
        // The grandparents are turned on first so their components can be read. Non-inventory or
        // boss slots turn them off again at the end.
        teamicon.transform.parent.parent.gameObject.SetActive(true);
        jobicon.transform.parent.parent.gameObject.SetActive(true);
        if (teamicon.transform.parent.parent.GetComponent<InvensynergyUI>() != null)
        {
            teamicon.transform.parent.parent.GetComponent<InvensynergyUI>().team = thisUnit.team;
        }
        if (jobicon.transform.parent.parent.GetComponent<InvensynergyUI>() != null)
        {
            jobicon.transform.parent.parent.GetComponent<InvensynergyUI>().job = thisUnit.Job;
        }

        // A team or job with no case here keeps whatever sprite the icon had before.
        switch (thisUnit.team)
        {
            case team.저승:
                teamicon.sprite = GameManager.Instance.The_afterlifeUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case team.던전:
                teamicon.sprite = GameManager.Instance.DungeonUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case team.판타지:
                teamicon.sprite = GameManager.Instance.FantasyUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case team.이계인:
                teamicon.sprite = GameManager.Instance.OtherworldUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case team.연주자:
                teamicon.sprite = GameManager.Instance.PerformerUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case team.함정:
                teamicon.sprite = GameManager.Instance.TrapUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case team.황야:
                teamicon.sprite = GameManager.Instance.WildernessUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case team.기사:
                teamicon.sprite = GameManager.Instance.KnightUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case team.이상현상:
                teamicon.sprite = GameManager.Instance.Anomalous_phenomenonUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
        }
        switch (thisUnit.Job)
        {
            case Job.저주:
                jobicon.sprite = GameManager.Instance.CurseUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.상인:
                jobicon.sprite = GameManager.Instance.MerchantUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.분쇄자:
                jobicon.sprite = GameManager.Instance.CrusherUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.정비사:
                jobicon.sprite = GameManager.Instance.MechanicUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.전사:
                jobicon.sprite = GameManager.Instance.WarriorUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.속도광:
                jobicon.sprite = GameManager.Instance.SpeedsterUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.초월자:
                jobicon.sprite = GameManager.Instance.TranscendenceUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
        }
        // Board slots never show synergy icons, and neither do boss units.
        if (thisUnit.rare == rare.보스 || !inven)
        {
            teamicon.transform.parent.parent.gameObject.SetActive(false);
            jobicon.transform.parent.parent.gameObject.SetActive(false);
        }
    }
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Drags start only outside placement mode, from a filled board slot. Update finishes the
        // start once the hold passes 0.2 seconds.
        if (!Unit_Board.Instance.Eqstart && thisboard_IN)
        {
            if (thisUnit.name != string.Empty)
            {
                dragstartchecktime = 0;
                dragstartcheck = true;
            }

        }
    }
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        SoundManager.Instance.GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Holds the unit object taken out of this slot during a swap until it is handed to the
    /// inventory slot at the end of the placement branch.
    /// </summary>
    GameObject unitsave;
    /// <summary>
    /// Click handler with three paths: an inventory slot opens the info panel; a board slot in
    /// placement mode places or swaps; any other board slot shows its info and range.
    /// </summary>
    public void selectthis()
    {
        GameManager.Instance.unitboradTu.SetActive(false);
        // Inventory slot: show its info without a Unit component, and make it the selection for a
        // later placement.
        if (!thisboard_IN)
        {
            if (thisUnit.name != string.Empty)
            {
                Unit_Board.Instance.Exui.transform.parent.gameObject.SetActive(true);
                Unit_Board.Instance.Exui.setting(thisUnit, false,null);
                Unit_Board.Instance.select_unitUI = this;
                Unit_Board.Instance.disui.SetActive(false);
            }

        }
        else
        {
        // Placement mode: the unit in the selected inventory slot goes into this board slot.
        if (Unit_Board.Instance.Eqstart)
        {

                bool swapped = false;
            unitUI save = null;
            // Filled board slot: its unit goes back into the selected inventory slot before the
            // new one comes in.
            if (thisUnit.name != string.Empty)
            {
                // Removes the unit from both GameManager lists now, so the Add calls below do not
                // count it twice.
                GameManager.Instance.nowUnits.Remove(thisUnit);
                GameManager.Instance.nowunits_Pre.Remove(unit_pre.GetComponent<Unit>());
                // The unit is deep-copied into the inventory slot, so the two slots never share
                // one Unitstate.
                Unit_Board.Instance.select_unitUI.thisUnit = this.thisUnit.DeepCopy();
                Unit_Board.Instance.select_unitUI.icon.sprite = thisUnit.img;
                Unit_Board.Instance.select_unitUI.icon.enabled = true;
                Unit_Board.Instance.select_unitUI.starSet();
                 // The partner links are exchanged. save keeps the inventory slot's old partner,
                 // so this board slot can adopt that partner below.
                 save = Unit_Board.Instance.select_unitUI.C_unitUI;
                Unit_Board.Instance.select_unitUI.C_unitUI = this.C_unitUI;
                Unit_Board.Instance.select_unitUI.C_unitUI.C_unitUI = Unit_Board.Instance.select_unitUI;
                unitsave = unit_pre;
                GameManager.Instance.uieff_one.AnimateScaleTarget = this.transform;
                GameManager.Instance.uieff_two.BoundImage = this.GetComponent<Image>();
                GameManager.Instance.uieff.PlayFeedbacks();
                GameManager.Instance.uitwo.PlayFeedbacks();
                
                    // The wall buffs are removed while unit_pre still points at the outgoing unit,
                    // before it is deactivated and cleared.
                    if (wallpowerup_one)
                    {
                        unit_pre.GetComponent<Unit>().Desbuff(null, Unit_Board.Instance.Wallbuff_one);
                    }
                    if (wallpowerup_two)
                    {
                        unit_pre.GetComponent<Unit>().Desbuff(null, Unit_Board.Instance.Wallbuff_two);
                    }
                // Frees a board place. For example, with UnitCount_Max 5 and UnitCount 5, the swap
                // drops the count to 4, so the check below passes and the placement brings it back
                // to 5.
                Unit_Board.Instance.UnitCount--;
                UIReset();
                unit_pre.SetActive(false);
                unit_pre = null;

                    swapped = true;
            }
                    // An empty slot at full capacity fails this check and shows FullUnit instead.
                    if (Unit_Board.Instance.UnitCount_Max > Unit_Board.Instance.UnitCount)
                    {





                        // selectunit, not the inventory slot's thisUnit, is the source, because in
                        // a swap that slot already holds the unit that came off the board.
                        thisUnit = Unit_Board.Instance.selectunit.DeepCopy();
                        icon.enabled = true;
                        icon.sprite = thisUnit.img;
                        starSet();
                        Unit_Board.Instance.dark.SetActive(false);
                        Unit_Board.Instance.batch.SetActive(false);
                        // With no swap, save is still null, so the inventory slot's partner is
                        // read here, before UIReset clears it.
                        if (save==null)
                        {
                            save = Unit_Board.Instance.select_unitUI.C_unitUI;
                        }
                        // After a swap, the inventory slot holds the unit that came off the board,
                        // so only a plain placement empties it.
                        if (!swapped)
                        {
                            Unit_Board.Instance.select_unitUI.UIReset();
                        }

                        GameManager.Instance.uieff_one.AnimateScaleTarget =this.transform;
                        GameManager.Instance.uieff_two.BoundImage = this.GetComponent<Image>();
                        GameManager.Instance.uieff.PlayFeedbacks();
                        GameManager.Instance.uitwo.PlayFeedbacks();
                        // Links this slot and the saved partner to each other in both directions.
                        C_unitUI = save;

                        C_unitUI.C_unitUI = this;

                        Unit_Board.Instance.Eqstart = false;
                        // Leaving placement mode resets the highlight color of every equip slot.
                        foreach (unitUI slot in Unit_Board.Instance.equnitUIs)
                        {
                            ColorBlock cb = slot.GetComponent<Button>().colors;
                            cb.highlightedColor = new Color(1f, 1f, 1f, 1.7f);
                            slot.GetComponent<Button>().colors = cb;
                        }

                        // If the inventory slot already owns a scene object, it is reused and
                        // moved here. Otherwise a new one is built together with its mana bar and
                        // ring.
                        if (Unit_Board.Instance.select_unitUI.unit_pre != null)
                        {
                            unit_pre = Unit_Board.Instance.select_unitUI.unit_pre;
                            unit_pre.SetActive(true);
                            unit_pre.GetComponent<Unit>().manabar.transform.root.gameObject.SetActive(true);
                            unit_pre.GetComponent<Unit>().nomanacheck();
                            // The position is also written to savepos and, when a rider component
                            // exists, to its spawnpos, so they match the slot.
                            unit_pre.transform.position = spawnpos;
                            if (unit_pre.GetComponent<rider>() != null)
                            {
                                unit_pre.GetComponent<rider>().spawnpos = spawnpos;
                            }
                            unit_pre.GetComponent<Unit>().savepos = spawnpos;
                            unit_pre.transform.rotation = Quaternion.Euler(0, 45, 0);
                        }
                        else
                        {
                            // A fresh unit gets a follower mana bar and a ring. The ring is scaled
                            // by the unit's x scale and parented to the unit, so it moves with it.
                            unit_pre = Instantiate(thisUnit.prefab_unit, spawnpos, Quaternion.Euler(0, 45, 0));
                            unit_pre.GetComponent<Unit>().savepos = spawnpos;
                            if (unit_pre.GetComponent<rider>() != null)
                            {
                                unit_pre.GetComponent<rider>().spawnpos = spawnpos;
                            }
                            GameObject manabar = Instantiate(GameManager.Instance.manabar, unit_pre.transform.position + new Vector3(0, 0.3f, 0.3f), Quaternion.Euler(0, 0, 0));
                            manabar.GetComponent<follow>().target = unit_pre;
                            unit_pre.GetComponent<Unit>().manabar = manabar.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>();
                            unit_pre.GetComponent<Unit>().nomanacheck();
                            // The Unit component gets its own deep copy, separate from the slot's
                            // thisUnit.
                            unit_pre.GetComponent<Unit>().US = thisUnit.DeepCopy();
                            GameObject greenring = Instantiate(GameManager.Instance.greenring, unit_pre.transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
                            greenring.transform.localScale = new Vector3(unit_pre.transform.localScale.x, unit_pre.transform.localScale.x, unit_pre.transform.localScale.x);
                            greenring.transform.SetParent(unit_pre.transform);

                            unit_pre.GetComponent<Unit>().greenring = greenring;
                        }
                        // Wall buffs are applied only after unit_pre points at the incoming unit.
                        if (wallpowerup_one)
                        {
                            unit_pre.GetComponent<Unit>().buff(null, Unit_Board.Instance.Wallbuff_one);
                        }
                        if (wallpowerup_two)
                        {
                            unit_pre.GetComponent<Unit>().buff(null, Unit_Board.Instance.Wallbuff_two);
                        }
                            Unit_Board.Instance.UnitCount++;
                        GameManager.Instance.nowUnits.Add(thisUnit);
                        // The tutorial sell button is enabled, and the tutorial advanced, only the
                        // first time a unit is on the board while it is still locked.
                        if (!TutorialManager.Instance.Sellbtn.interactable&&GameManager.Instance.nowUnits.Count>0)
                        {
                            TutorialManager.Instance.Sellbtn.interactable = true;
                            TutorialManager.Instance.NextLevel();
                        }
                        GameManager.Instance.nowunits_Pre.Add(unit_pre.GetComponent<Unit>());
                        // The synergy check runs after both GameManager lists hold the new unit.
                        GameManager.Instance.SynergyCheck();
                            // The inventory slot takes the displaced unit object, or it drops the
                            // object it just handed to this board slot.
                            if (swapped)
                            {
                                Unit_Board.Instance.select_unitUI.unit_pre = unitsave;
                                
                            }
                            else
                            {


                                Unit_Board.Instance.select_unitUI.unit_pre = null;
                            }
                            
                        }
                        else
                        {
                            // Board full: placement mode ends and nothing is moved.
                            Unit_Board.Instance.FullUnit.SetActive(true);
                            Unit_Board.Instance.dark.SetActive(false);
                            Unit_Board.Instance.batch.SetActive(false);
                            Unit_Board.Instance.Eqstart = false;
                        }
                        // Runs after both outcomes of placement mode.
                        Unit_Board.Instance.invenarray();
                        
        }
        else
        {

                // Filled board slot outside placement mode: shows its info with its Unit component
                // and cancels any pending drag start.
                if (thisUnit.name != string.Empty)
                {
                    Unit_Board.Instance.Exui.transform.parent.gameObject.SetActive(true);
                    Unit_Board.Instance.Exui.setting(thisUnit, true, unit_pre.GetComponent<Unit>());
                    Unit_Board.Instance.select_unitUI = this;
                    dragstartcheck = false;
                    dragstartchecktime  = 0;
                    // The range indicator is scaled by the unit's dis at 0.15 per unit. For
                    // example, dis 10 gives a scale of 1.5.
                    float siz = unit_pre.GetComponent<Unit>().Now_state.dis*0.15f;
                    Unit_Board.Instance.disui.transform.localScale = new Vector3(siz, siz, siz);
                    Unit_Board.Instance.disui.gameObject.SetActive(true);
                    Unit_Board.Instance.disui.transform.position = this.transform.position;
                    ScrollTo();
                }
                
        }

            
        }
        // thisUnit is read after the branches above, so a slot emptied by UIReset skips the price
        // refresh.
        if (thisUnit.name != string.Empty)
        {
            Unit_Board.Instance.priceset();
        }
    }
    /// <summary>
    /// Empties the slot: a new Unitstate with an empty name, hidden icon, stars and info UI, and no
    /// partner. unit_pre is left for the caller.
    /// </summary>
    public void UIReset()
    {
        star_one.SetActive(false);
        star_two.SetActive(false);
        star_three.SetActive(false);
        thisUnit = new Unitstate();
        thisUnit.name = string.Empty;
        icon.enabled = false;
        C_unitUI = null;
        setui.SetActive(false);
    }
    /// <summary>
    /// Set by OnPointerDown. While set, Update adds unscaled time, so pausing the game with
    /// timeScale does not stop the drag start.
    /// </summary>
    bool dragstartcheck;
    float dragstartchecktime = 0;
    /// <summary>
    /// Vertical anchored position that ScrollTo gives the content.
    /// </summary>
    public float deltaY;
    public RectTransform content;



    private void Update() 
    {
        if (dragstartcheck)
        {
            dragstartchecktime += Time.unscaledDeltaTime;
            // After 0.2 seconds this slot becomes Unit_Board's drag source with its icon as the
            // drag image, and vertical scrolling is locked while the drag runs.
            if (dragstartchecktime > 0.2f)
            {
                Unit_Board.Instance.dragStart = true;
                Unit_Board.Instance.dragimg.gameObject.SetActive(true);
                Unit_Board.Instance.dragimg.sprite = thisUnit.img;
                Unit_Board.Instance.dragUI = this;
                dragstartchecktime = 0;
                dragstartcheck = false;
                Unit_Board.Instance.scroll.vertical = false;
                Unit_Board.Instance.updown.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Shows the unit already in thisUnit, such as a fusion result, without touching links or board
    /// state.
    /// </summary>
    public void fusionSet()
    {
        icon.sprite = thisUnit.img;
        icon.enabled = true;
        starSet();
    }
    public void fusionreSet()
    {
        icon.sprite = null;
        icon.enabled = false;
        // Unlike UIReset, this leaves thisUnit null rather than an empty-named Unitstate.
        thisUnit = null;
        star_one.SetActive(false);
        star_two.SetActive(false);
        star_three.SetActive(false);
        setui.SetActive(false);
    }
}
