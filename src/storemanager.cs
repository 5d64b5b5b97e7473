/*
 * Runs the between-waves shop. On opening it pauses the game with Time.timeScale 0, rolls a row of
 * unit offers priced in Gold and a row of item offers priced in Jam, refreshes the RiskUI choices
 * and redraws the stage progress markers. Offers come from weighted rarity rolls
 * (GetWeightedRandom, itemGetWeightedRandom), narrowed by what the player already owns or fields
 * through S_check, S_check_ON and Unit_check. Buying takes two steps: buy or itembuy records the
 * clicked slot and the unitbuy flag and opens RealBuy, then realbuy spends the currency, hands the
 * unit to Unit_Board or the item to ItemManager, and fires the matching item effects. Lock toggles
 * keep the current offers when the shop reopens, and rerolls regenerate a row for a set cost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Linq;
using DG.Tweening;
using Debug = UnityEngine.Debug;

public class storemanager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance; any later copy is destroyed before it can overwrite it.
    /// </summary>
    public static storemanager Instance { get; private set; }
    public GameObject Boradnowcheck;
    /// <summary>
    /// Flips Boradnowcheck on or off. realbuy checks that object's activeSelf to decide whether a
    /// bought unit goes straight into the board placement flow.
    /// </summary>
    public void boardcheck()
    {
        Boradnowcheck.SetActive(!Boradnowcheck.activeSelf);
    }
    public GameObject stagecheckui;
    public Image hpgage;
    public TextMeshProUGUI hpgagetext;
    public GameObject itemuinew;
    public GameObject unituinew;
    public GameObject lockeff_item;
    public GameObject lockeff_unit;
    private void OnEnable()
    {
        // Shows Nextwavebtn only after wave 0 and Riskbtn only on wave 0, so wave_count 2 gives
        // next-wave on and risk off. A StartManager with selectweapon set forces next-wave on and
        // risk off whatever the wave. This goes through the gameManager field, while itemset
        // repeats the same toggling through GameManager.Instance.
        gameManager.Nextwavebtn.SetActive(gameManager.wave_count != 0 ? true : false);
        gameManager.Riskbtn.SetActive(gameManager.wave_count == 0 ? true : false);
        if (StartManager.Instance != null)
        {
            if (StartManager.Instance.selectweapon)
            {
                gameManager.Nextwavebtn.SetActive(true);
                gameManager.Riskbtn.SetActive(false);
            }
        }
        // stage() is deferred slightly, presumably so the managers it reads are set up first;
        // the delay runs on unscaled time, as the shop opens with timeScale at 0.
        DOVirtual.DelayedCall(0.01f, stage);
    }
    /// <summary>
    /// Resets every stage marker by hiding its first two children, then fills the bar by a quarter
    /// per wave (wave_count 0 → 0, 2 → 0.5, 4 → 1). It then lights the sub-child charcount of the
    /// child at index wave_count. stagecheckui needs more than wave_count children, each with more
    /// than charcount children, or GetChild throws. The reset only clears sub-children 0 and 1.
    /// </summary>
    public void stage()
    {
        for (int i = 0; i < stagecheckui.transform.childCount; i++)
        {
            stagecheckui.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            stagecheckui.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);

        }
        stagecheckui.GetComponent<Image>().fillAmount = GameManager.Instance.wave_count * 0.25f;
        stagecheckui.transform.GetChild(GameManager.Instance.wave_count).GetChild(charmanager.Instance.charcount).gameObject.SetActive(true);
    }
    public RiskUI[] Riskuis;
    public fusionManager fusionManager;
    public GameObject RealBuy;
    public GameObject NoGoldui;
    public GameObject Synegyui;
    /// <summary>
    /// Both flags are read only in setting, so they change unit prices and not item prices: priceUP
    /// doubles a price and sale takes 25% off.
    /// </summary>
    [HideInInspector] public bool sale;
    [HideInInspector] public bool priceUP;

    public GameObject itemUI;
    /// <summary>
    /// When not empty, slot 0 of the unit row shows the Unitystate entry whose name equals this
    /// string instead of the random roll; itemtest does the same for item slot 0.
    /// </summary>
    public string test;
    public string itemtest;
    /// <summary>
    /// When set, the next setting call offers only rare.전설 units, biased toward the player's jobs
    /// and teams. That call then clears the flag and removes one owned item named "전설상점".
    /// </summary>
    public bool L_store;
    /// <summary>
    /// Opens the shop; Awake also calls it. Unity cannot start a coroutine on an inactive object,
    /// so when the store is inactive the refreshes run directly. When it is active they are
    /// deferred through realtime waits, which still elapse after timeScale is set to 0 below. A
    /// locked row keeps its old offers, but the risk choices are refreshed on every call.
    /// </summary>
    public void storeOn()
    {
        // Points the Unit_Board singleton at this store's board before any refresh or purchase
        // reads Unit_Board.Instance (Unit_check and realbuy do).
        Unit_Board.Instance = unit_Board;
        if (this.gameObject.activeSelf)
        {
            if (!itemlock)
                StartCoroutine("itemsetCo");
            if (!unitlock)
                StartCoroutine("UnitsetCo");
            StartCoroutine("RisksetCo");
        }

        else
        {
            if (!itemlock)
                itemset();
            if (!unitlock)
                setting();
            riskset_();
        }
        Time.timeScale = 0f;
        // Re-arms the single castle heal per visit, which CastleHeal disables once used.
        castleHealBTN.interactable = true;
        transform.root.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;

    }
    public GameObject Unit_board;
    /// <summary>
    /// Grants one free random item. It rolls a rarity by the itemsrare weights, collects the items
    /// of that rarity that are neither owned nor listed in riskhave_item (both compared by Name),
    /// and picks one uniformly. At least one candidate must exist, since indexing an empty list
    /// throws. After GetItem, the effects of owned items with that name run, Synergy-situation ones
    /// first and then None. Every pre-wave unit then recalculates its stats.
    /// </summary>
    public void randomGetitem()
    {
        List<item> itemlist = new List<item>();
        var itemRare = itemGetWeightedRandom(itemsrare);
        foreach (var candidate in ItemManager.Instance.items)
        {
            if (itemRare == candidate.Rare && ItemManager.Instance.haveitems.Find(obj => obj.Name == candidate.Name) == null
                && riskhave_item.Find(obj=> obj.Name == candidate.Name) == null)
            {
                itemlist.Add(candidate);
            }
        }
        item picked = itemlist[UnityEngine.Random.Range(0, itemlist.Count)];
        ItemManager.Instance.GetItem(picked);
        ItemManager.Instance.ItemExuiUI.SetActive(false);
        foreach (var owned in ItemManager.Instance.haveitems)
        {
            if (owned.situation == situation.Synergy)
            {
                if (owned.Name == picked.Name)
                {
                    ItemManager.Instance.itemPower(owned, situation.Synergy, null, null, 0, null);
                }
            }
        }
        foreach (var owned in ItemManager.Instance.haveitems)
        {
            if (owned.situation == situation.None)
            {
                if (owned.Name == picked.Name)
                {
                    ItemManager.Instance.itemPower(owned, situation.None, null, null, 0, null);
                }
            }
        }
        foreach (var unit in GameManager.Instance.nowunits_Pre)
        {
            unit.Statesetting();
        }
    }
    /// <summary>
    /// Latches after the StartManager bonuses are granted, so reopening the shop does not grant
    /// them again.
    /// </summary>
    private bool Gamestart;
    /// <summary>
    /// Defers itemset by a realtime delay; storeOn starts this only while the store is active.
    /// </summary>
    IEnumerator itemsetCo()
    {
        yield return new WaitForSecondsRealtime(0.001f);
        itemset();
    }
    public void itemset()
    {
        // The main camera's far clip plane is cut to 1 unit, so it draws only objects that close
        // to it while the shop is up.
        Camera.main.farClipPlane = 1f;
        ItemManager.Instance.ItemExuiUI.SetActive(false);
        #region 스타트매니저
        if (StartManager.Instance != null)
        {
            // One-time start bonuses from StartManager: Start_art free items, Start_unit random
            // units placed on the board, Start_gold × 1000 gold and Start_jam × 2 Jam. For
            // example, Start_gold 3 and Start_jam 2 pass 3000 and 4.
            if (!Gamestart)
            {
                for (int i = 0; i < StartManager.Instance.Start_art; i++)
                {
                    randomGetitem();
                }
                for (int i = 0; i < StartManager.Instance.Start_unit; i++)
                {
                    List<Unitstate> states = new List<Unitstate>();
                    // These units come from the whole Unitystate list by the shop's rarity
                    // weights, with no bossrush gating and no synergy filter. A rolled rarity with
                    // no matching unit leaves states empty, and the index then throws.
                    var rare = GetWeightedRandom(items);
                    foreach (var unit in UnitManager.Instance.Unitystate)
                    {
                        if (rare == unit.rare)
                        {
                            states.Add(unit);
                        }
                    }
                    var state = states[UnityEngine.Random.Range(0, states.Count)].DeepCopy();
                    Unit_board.GetComponent<Unit_Board>().Setting(state, false);
                }
                GameManager.Instance.Goldset(StartManager.Instance.Start_gold * 1000);
                GameManager.Instance.JamSet(StartManager.Instance.Start_jam * 2);
                Gamestart = true;
            }
        }
        #endregion
        GameManager.Instance.player.GetComponent<AudioSource>().Stop();
        GameManager.Instance.Nextwavebtn.SetActive(GameManager.Instance.wave_count != 0 ? true : false);
        GameManager.Instance.Riskbtn.SetActive(GameManager.Instance.wave_count == 0 ? true : false);
        // Rerolls the item row. storeOn reaches itemset only when the item row is unlocked.
        ItemSetting();
    }
    IEnumerator UnitsetCo()
    {
        yield return new WaitForSecondsRealtime(0.001f);
        setting();
    }
    IEnumerator RisksetCo()
    {
        yield return new WaitForSecondsRealtime(0.000001f);
        riskset_();
    }
    /// <summary>
    /// Rolls fresh risk choices. riskhave_item is emptied first, then each RiskUI rebuilds itself
    /// through Setting; randomGetitem and ItemSetting both skip names found in that list. Every
    /// choice panel is shown again, the selection on GameManager is cleared, and the next-wave
    /// button is made non-interactive. A pending bossKill flag is reset as well.
    /// </summary>
    public void riskset_()
    {
        riskhave_item.Clear();
        for (int i = 0; i < Riskuis.Length; i++)
        {
            Riskuis[i].Setting();
        }
        for (int i = 0; i < Riskuis.Length; i++)
            Riskuis[i].Selectui.SetActive(true);
        GameManager.Instance.SelectRiskUI = null;
        GameManager.Instance.NextWavebtn.interactable = false;
        if (GameManager.Instance.bossKill)
        {
            GameManager.Instance.bossKill = false;
        }
    }
    /// <summary>
    /// Does the same panel and next-wave-button reset as riskset_, but leaves the current options
    /// and riskhave_item untouched.
    /// </summary>
    public void Riskset()
    {
        for (int i = 0; i < Riskuis.Length; i++)
            Riskuis[i].Selectui.SetActive(true);
        GameManager.Instance.SelectRiskUI = null;
        GameManager.Instance.NextWavebtn.interactable = false;
    }
    /// <summary>
    /// Holds the items currently on display in the item row. ItemSetting clears it and checks it so
    /// the same name does not fill two slots.
    /// </summary>
    public List<item> storehave_state = new List<item>();
    /// <summary>
    /// Names in this list are excluded from every random item roll in this class; riskset_ empties
    /// it.
    /// </summary>
    public List<item> riskhave_item = new List<item>();
    public exui Exui;
    public List<unit_storeui> unit_storeui;
    public List<ArtifactUI> artifactUIs;
    public Unit_Board unit_Board;
    public GameManager gameManager;
    /// <summary>
    /// Keeps the first store as Instance and destroys any later copy before it does anything else.
    /// The surviving store calls fusionManager.thisins and then opens the shop at once through
    /// storeOn.
    /// </summary>
    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        fusionManager.thisins();
        storeOn();
    }
    #region
    [Serializable]
    public class Weightedrare
    {
        public rare rare;
        public float weight;
    }
    [Serializable]
    public class itemWeightedrare
    {
        public ItemRare rare;
        public float weight;
    }
    /// <summary>
    /// Unit rarity weights, read by setting and by the StartManager unit grants in itemset.
    /// </summary>
    public List<Weightedrare> items;
    /// <summary>
    /// Item rarity weights, read by ItemSetting and randomGetitem.
    /// </summary>
    public List<itemWeightedrare> itemsrare;
    //가중치
    public rare GetWeightedRandom(List<Weightedrare> weightedItems)
    {
        float totalWeight = 0f;

        foreach (Weightedrare item in weightedItems)
        {
            totalWeight += item.weight;
        }

        float randomValue = UnityEngine.Random.Range(0, totalWeight);

        foreach (Weightedrare item in weightedItems)
        {
            if (randomValue < item.weight)
            {
                return item.rare;
            }

            randomValue -= item.weight;
        }
        return rare.일반;
    }
    /// <summary>
    /// Uses the same cumulative walk for item rarities; the fall-through case returns
    /// ItemRare.Normal.
    /// </summary>
    public ItemRare itemGetWeightedRandom(List<itemWeightedrare> weightedItems)
    {
        float totalWeight = 0f;

        foreach (itemWeightedrare item in weightedItems)
        {
            totalWeight += item.weight;
        }

        float randomValue = UnityEngine.Random.Range(0, totalWeight);

        foreach (itemWeightedrare item in weightedItems)
        {
            if (randomValue < item.weight)
            {
                return item.rare;
            }

            randomValue -= item.weight;
        }
        return ItemRare.Normal;
    }
    #endregion

    #region 7

    /// <summary>
    /// Rolls every slot of the unit row. The pool is the first 20 Unitystate entries plus, for each
    /// bossrush PlayerPrefs flag k set to 1, entry 20 + k, all deep-copied. Each slot rolls its own
    /// rarity, filters the pool, picks a unit, avoids repeated names where the pool allows, prices
    /// it and records it in select_units. storeOn calls this when the row is unlocked; reroll calls
    /// it whatever the lock.
    /// </summary>
    public void setting()
    {

        // Holds the units already placed in earlier slots of this roll; the duplicate check
        // compares against it by name.
        List<Unitstate> select_units = new List<Unitstate>();

        // The new-offers marker turns on only when the unit row's parent panel is hidden at roll
        // time.
        if (!unitlock)
            unituinew.SetActive(!unit_storeui[0].transform.parent.gameObject.activeSelf);

        List<Unitstate> units = new List<Unitstate>();
        for (int i = 0; i < 20; i++)
            units.Add(UnitManager.Instance.Unitystate[i].DeepCopy());
        for (int i = 20; i < 30; i++)
        {
            if (PlayerPrefs.GetInt("bossrush" + (i - 20).ToString()) == 1)
                units.Add(UnitManager.Instance.Unitystate[i].DeepCopy());
        }

        for (int i = 0; i < unit_storeui.Count; i++)
        {
            unit_storeui[i].transform.gameObject.SetActive(true);
            unit_storeui[i].GetComponent<Image>().raycastTarget = true;
            List<Unitstate> states = new List<Unitstate>();
            var rare = GetWeightedRandom(items);
            // Only slot 0 can become a boss offer. If any of the ten bossrush flags is set and
            // neither the board's unitUIs nor its equnitUIs holds a rare.보스 unit, a Random.value
            // of 0.1 or less replaces the rolled rarity. Empty-name slots are skipped in that
            // check. With a boss already present, slot 0 keeps its normal roll.
            if (i == 0)
            {
                bool bossrush = false;
                for (int k = 0; k < 10; k++)
                {
                    if (PlayerPrefs.GetInt("bossrush" + (k).ToString()) == 1)
                    {
                        bossrush = true;
                    }
                }
                if (bossrush)
                {
                    bool have = false;
                    for (int j = 0; j < unit_Board.unitUIs.Count; j++)
                    {
                        if (unit_Board.unitUIs[j].thisUnit.name != string.Empty)
                        {
                            if (unit_Board.unitUIs[j].thisUnit.rare == rare.보스)
                                have = true;
                        }
                    }
                    for (int k = 0; k < unit_Board.equnitUIs.Count; k++)
                    {
                        if (unit_Board.equnitUIs[k].thisUnit.name != string.Empty)
                        {
                            if (unit_Board.equnitUIs[k].thisUnit.rare == rare.보스)
                                have = true;
                        }
                    }
                    if (!have)
                    {
                        float ran = UnityEngine.Random.value;
                        if (ran<=0.1f)
                        {
                            rare = rare.보스;
                        }
                    }
                }
            }
            // When L_store is set, the rolled rarity is ignored. rare.전설 units whose Job or team
            // matches a unit in nowUnits are kept, and a unit matching both is added twice,
            // doubling its odds. If no such unit matches, every rare.전설 unit is used.
            if (L_store)
            {
                var rare2 = rare.전설;
                foreach (var unit in units)
                {
                    if (unit.rare == rare2)
                    {
                        if (S_check(true,unit.Job,false,unit.team))
                        {
                            states.Add(unit);
                        }
                        if (S_check(false,unit.Job,true,unit.team))
                        {
                            states.Add(unit);
                        }
                    }
                }
                if (states.Count <= 0)
                {
                    foreach (var unit in units)
                    {
                        if (unit.rare == rare2)
                        {
                            states.Add(unit);
                        }
                    }
                }

            }
            else
            {

                // Keeps units of the rolled rarity. rare.전설 units stay only if S_check finds a
                // matching Job or team among nowUnits (listed twice when both match); other
                // rarities pass unfiltered. An empty pool, from a legendary roll with no match or
                // a rarity absent from the pool, falls back to every rare.전설 unit.
                foreach (var unit in units)
                {
                    if (rare == unit.rare)
                    {
                        if (unit.rare == rare.전설)
                        {
                            if (S_check(true, unit.Job, false, unit.team))
                            {
                                states.Add(unit);
                            }
                            if (S_check(false, unit.Job, true, unit.team))
                            {
                                states.Add(unit);
                            }
                        }
                        else
                        {
                            states.Add(unit);
                        }
                    }
                }
                if (states.Count <= 0)
                {
                    foreach (var unit in units)
                    {
                        if (unit.rare == rare.전설)
                        {
                            states.Add(unit);
                        }
                    }
                }
            
            }
            Unitstate ransUnit = states[UnityEngine.Random.Range(0, states.Count)].DeepCopy();
            // Re-rolling for unique names only happens with more than 4 distinct candidates (a unit
            // may be listed twice); smaller pools can show duplicates.
            if (states.Select(obj => obj.name).Distinct().Count() > 4)
            {
                while (select_units.Find(obj => obj.name == ransUnit.name) != null)
                {
                    ransUnit = states[UnityEngine.Random.Range(0, states.Count)].DeepCopy();
                }
            }
            else
            {
                ransUnit = states[UnityEngine.Random.Range(0, states.Count)].DeepCopy();
            }
            // Sets base gold prices per rarity. Example for rare.전설 with priceUP, sale and Pool_C
            // 0.1: 8000 → 16000 → 12000 → 13200, floored to 13200. A rare.희귀 unit with only sale
            // and Pool_C 0.05 gives 5000 → 3750 → 3937.5 → 3937.
            switch (ransUnit.rare)
            {
                case rare.일반:
                    unit_storeui[i].price = 3000;
                    break;
                case rare.희귀:
                    unit_storeui[i].price = 5000;
                    break;
                case rare.전설:
                    unit_storeui[i].price = 8000;
                    break;
                case rare.보스:
                    unit_storeui[i].price = 20000;
                    break;
            }
            if (priceUP)
            {
                unit_storeui[i].price = unit_storeui[i].price * 2;
            }
            if (sale)
            {
                unit_storeui[i].price = unit_storeui[i].price - unit_storeui[i].price * 0.25f;
            }
            // Pool_C is added as a fraction of the already adjusted price, so it applies after the
            // doubling and the discount.
            unit_storeui[i].price += unit_storeui[i].price * GameManager.Instance.Pool_C;
            unit_storeui[i].price = Mathf.Floor(unit_storeui[i].price);
            // The test override swaps the unit but keeps the price computed for the random roll,
            // and it assigns the Unitystate entry itself rather than a DeepCopy. If no name
            // matches, slot 0 keeps whatever it showed before, and nothing is added to
            // select_units.
            if (i == 0 && test != string.Empty)
            {
                foreach (var unit in UnitManager.Instance.Unitystate)
                {
                    if (test == unit.name)
                    {
                        unit_storeui[i].thisunit = unit;
                        unit_storeui[i].setting();
                        select_units.Add(unit);
                    }

                }
            }
            else
            {
                unit_storeui[i].thisunit = ransUnit;
                unit_storeui[i].setting();
                select_units.Add(ransUnit);
            }
        }
        // Ends the one-shot L_store roll: it clears the flag, removes the first owned item named
        // "전설상점" and refreshes the inventory. The return leaves the foreach right after Remove,
        // since continuing to enumerate a List after changing it throws.
        if (L_store)
        {
            L_store = false;
            foreach (var owned in ItemManager.Instance.haveitems)
            {
                if (owned.Name == "전설상점")
                {
                    ItemManager.Instance.haveitems.Remove(owned);
                    ItemManager.Instance.invenset();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Returns true when any unit in GameManager.Instance.nowUnits shares thisjob (checked only if
    /// job is true) or thisteam (checked only if team is true). The argument of a disabled check is
    /// ignored, so callers pass filler values such as team.저승. With both flags false the result is
    /// false.
    /// </summary>
    public bool S_check(bool job, Job thisjob, bool team, team thisteam)
    {
        if (job)
        {

            foreach (var unit in GameManager.Instance.nowUnits)
            {
                if (unit.Job == thisjob)
                    return true;
            }

        }
        if (team)
        {
            foreach (var unit in GameManager.Instance.nowUnits)
            {
                if (unit.team == thisteam)
                    return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Has the same shape as S_check, but asks whether an entry for that job or team in synergyJobs
    /// or synergyteams has its check flag set, rather than whether a unit of it is present.
    /// </summary>
    public bool S_check_ON(bool job, Job thisjob, bool team, team thisteam)
    {
        if (job)
        {
            foreach (var synergy in GameManager.Instance.synergyJobs)
            {
                if (synergy.job == thisjob&&synergy.check)
                    return true;
            }

        }
        if (team)
        {
            foreach (var synergy in GameManager.Instance.synergyteams)
            {
                if (synergy.team == thisteam&&synergy.check)
                    return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns true if a unit with exactly this name is in nowUnits or sits in one of the board's
    /// unitUIs. equnitUIs are not searched here, unlike the boss check in setting. Empty-name board
    /// slots are skipped before comparing.
    /// </summary>
    public bool Unit_check(string unitname)
    {
        foreach (var unit in GameManager.Instance.nowUnits)
        {
            if (unit.name == unitname)
                return true;
        }
        for (int i = 0; i < Unit_Board.Instance.unitUIs.Count; i++)
        {
            if (Unit_Board.Instance.unitUIs[i].thisUnit.name != string.Empty)
                if (Unit_Board.Instance.unitUIs[i].thisUnit.name == unitname)
                {
                    return true;
                }
        }
        return false;
    }
    /// <summary>
    /// Rolls every slot of the item row, priced in Jam. Each slot rolls a rarity, gathers the items
    /// of it that are not owned and not in riskhave_item, and picks one that no earlier slot shows.
    /// itemset and itemreroll call this; storehave_state is cleared first, so each full reroll
    /// starts with no names reserved.
    /// </summary>
    public void ItemSetting()
    {
        storehave_state.Clear();
        if (!itemlock)
            itemuinew.SetActive(!artifactUIs[0].transform.parent.parent.gameObject.activeSelf);
        for (int i = 0; i < artifactUIs.Count; i++)
        {
            artifactUIs[i].transform.gameObject.SetActive(true);
            artifactUIs[i].GetComponent<Image>().raycastTarget = true;
            List<item> states = new List<item>();
            var rare = itemGetWeightedRandom(itemsrare);
            for (int j = 0; j < ItemManager.Instance.items.Count; j++)
            {
                var art = ItemManager.Instance.items[j];
                if (rare == art.Rare && ItemManager.Instance.haveitems.Find(obj => obj.Name == art.Name) == null
                    && riskhave_item.Find(obj => obj.Name == art.Name) == null)
                {
                    // Items at index 67 or below in ItemManager.items are always eligible. Later
                    // entries pass only through the name switch below, and a later item whose name
                    // has no case there is never offered. The item's position in that list
                    // therefore decides whether it is gated.
                    if (j<=67)
                    {
                        states.Add(art);
                    }
                    else
                    {
                        // Names containing 룬 need that job or team synergy active (S_check_ON).
                        // Names containing 각성 need only a unit of that job or team in nowUnits
                        // (S_check). Names containing 기억 need the named unit to be fielded or on
                        // the board (Unit_check).
                        switch (art.Name)
                        {
                            case "저주의 룬":
                                if(S_check_ON(true,Job.저주,false, team.저승))
                                    states.Add(art);
                                break;
                            case "상인의 룬":
                                if (S_check_ON(true, Job.상인, false, team.저승))
                                    states.Add(art);
                                break;
                            case "분쇄의 룬":
                                if (S_check_ON(true, Job.분쇄자, false, team.저승))
                                    states.Add(art);
                                break;
                            case "정비의 룬":
                                if (S_check_ON(true, Job.정비사, false, team.저승))
                                    states.Add(art);
                                break;
                            case "전사의 룬":
                                if (S_check_ON(true, Job.전사, false, team.저승))
                                    states.Add(art);
                                break;
                            case "속도의 룬":
                                if (S_check_ON(true, Job.속도광, false, team.저승))
                                    states.Add(art);
                                break;
                            case "초월의 룬":
                                if (S_check_ON(true, Job.초월자, false, team.저승))
                                    states.Add(art);
                                break;
                            case "저승의 룬":
                                // Team-based cases pass job as false, so Job.저주 is only a filler
                                // argument here.
                                if (S_check_ON(false, Job.저주, true, team.저승))
                                    states.Add(art);
                                break;
                            case "던전의 룬":
                                if (S_check_ON(false, Job.저주, true, team.던전))
                                    states.Add(art);
                                break;
                            case "판타지 룬":
                                if (S_check_ON(false, Job.저주, true, team.판타지))
                                    states.Add(art);
                                break;
                            case "이계의 룬":
                                if (S_check_ON(false, Job.저주, true, team.이계인))
                                    states.Add(art);
                                break;
                            case "연주의 룬":
                                if (S_check_ON(false, Job.저주, true, team.연주자))
                                    states.Add(art);
                                break;
                            case "함정의 룬":
                                if (S_check_ON(false, Job.저주, true, team.함정))
                                    states.Add(art);
                                break;
                            case "황야의 룬":
                                if (S_check_ON(false, Job.저주, true, team.황야))
                                    states.Add(art);
                                break;
                            case "기사의 룬":
                                if (S_check_ON(false, Job.저주, true, team.기사))
                                    states.Add(art);
                                break;
                            case "이상한 룬":
                                if (S_check_ON(false, Job.저주, true, team.이상현상))
                                    states.Add(art);
                                break;
                            case "저주각성":
                                if (S_check(true, Job.저주, false, team.저승))
                                    states.Add(art);
                                break;
                            case "상인각성":
                                if (S_check(true, Job.상인, false, team.저승))
                                    states.Add(art);
                                break;
                            case "분쇄각성":
                                if (S_check(true, Job.분쇄자, false, team.저승))
                                    states.Add(art);
                                break;
                            case "정비각성":
                                if (S_check(true, Job.정비사, false, team.저승))
                                    states.Add(art);
                                break;
                            case "전사각성":
                                if (S_check(true, Job.전사, false, team.저승))
                                    states.Add(art);
                                break;
                            case "속도각성":
                                if (S_check(true, Job.속도광, false, team.저승))
                                    states.Add(art);
                                break;
                            case "초월각성":
                                if (S_check(true, Job.초월자, false, team.저승))
                                    states.Add(art);
                                break;
                            case "저승각성":
                                if (S_check(false, Job.저주, true, team.저승))
                                    states.Add(art);
                                break;
                            case "던전각성":
                                if (S_check(false, Job.저주, true, team.던전))
                                    states.Add(art);
                                break;
                            case "판타지각성":
                                if (S_check(false, Job.저주, true, team.판타지))
                                    states.Add(art);
                                break;
                            case "이계각성":
                                if (S_check(false, Job.저주, true, team.이계인))
                                    states.Add(art);
                                break;
                            case "연주각성":
                                if (S_check(false, Job.저주, true, team.연주자))
                                    states.Add(art);
                                break;
                            case "함정각성":
                                if (S_check(false, Job.저주, true, team.함정))
                                    states.Add(art);
                                break;
                            case "황야각성":
                                if (S_check(false, Job.저주, true, team.황야))
                                    states.Add(art);
                                break;
                            case "기사각성":
                                if (S_check(false, Job.저주, true, team.기사))
                                    states.Add(art);
                                break;
                            case "이상현상각성":
                                if (S_check(false, Job.저주, true, team.이상현상))
                                    states.Add(art);
                                break;
                            case "질투 영혼의 기억":
                                if (Unit_check("질투 영혼"))
                                    states.Add(art);
                                break;
                            case "천사의 기억":
                                if (Unit_check("천사"))
                                    states.Add(art);
                                break;
                            case "질주 영혼의 기억":
                                if (Unit_check("질주 영혼"))
                                    states.Add(art);
                                break;
                            case "상점주인의 기억":
                                if (Unit_check("상점주인"))
                                    states.Add(art);
                                break;
                            case "바이킹의 기억":
                                if (Unit_check("바이킹"))
                                    states.Add(art);
                                break;
                            case "슬레이어의 기억":
                                if (Unit_check("슬레이어"))
                                    states.Add(art);
                                break;
                            case "대장장이의 기억":
                                if (Unit_check("대장장이"))
                                    states.Add(art);
                                break;
                            case "물약상인의 기억":
                                if (Unit_check("물약상인"))
                                    states.Add(art);
                                break;
                            case "방랑자의 기억":
                                if (Unit_check("방랑자"))
                                    states.Add(art);
                                break;
                            case "저주마녀의 기억":
                                if (Unit_check("저주마녀"))
                                    states.Add(art);
                                break;
                            case "수리공의 기억":
                                if (Unit_check("수리공"))
                                    states.Add(art);
                                break;
                            case "정화자의 기억":
                                if (Unit_check("정화자"))
                                    states.Add(art);
                                break;
                            case "하루의 기억":
                                if (Unit_check("하루"))
                                    states.Add(art);
                                break;
                            case "가시함정의 기억":
                                if (Unit_check("가시함정"))
                                    states.Add(art);
                                break;
                            case "대포의 기억":
                                if (Unit_check("대포"))
                                    states.Add(art);
                                break;
                            case "용병의 기억":
                                if (Unit_check("용병"))
                                    states.Add(art);
                                break;
                            case "기관사의 기억":
                                if (Unit_check("기관사"))
                                    states.Add(art);
                                break;
                            case "작은 기사의 기억":
                                if (Unit_check("작은 기사"))
                                    states.Add(art);
                                break;
                            case "귀신들린차의 기억":
                                if (Unit_check("귀신들린차"))
                                    states.Add(art);
                                break;
                            case "기묘한 표지판의 기억":
                                if (Unit_check("기묘한 표지판"))
                                    states.Add(art);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            item ransItem = new item();
            // An empty pool, or 500 failed tries at a name not already on display, falls back to
            // the item named "작은 고기" taken straight from ItemManager.items without DeepCopy. That
            // item must exist there, or reading its Rare fails. The fallback is not checked
            // against storehave_state, so it can fill several slots.
            if (states.Count>0)
            {
                int tries = 0;
                ransItem = states[UnityEngine.Random.Range(0, states.Count)].DeepCopy();
                while (storehave_state.Find(obj => obj.Name == ransItem.Name) != null)
                {
                    ransItem = states[UnityEngine.Random.Range(0, states.Count)].DeepCopy();
                    tries++;
                    if (tries>500)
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
            // Jam price rises with rarity from 2 to 5, and the title is tinted per rarity. Unlike
            // unit prices, sale, priceUP and Pool_C do not apply.
            switch (ransItem.Rare)
            {
                case ItemRare.Normal:
                    artifactUIs[i].price = 2;
                    artifactUIs[i].tle.color = GameManager.Instance.ColorHex("#A9A9A9"); ;
                    break;
                case ItemRare.Rare:
                    artifactUIs[i].price = 3;
                    artifactUIs[i].tle.color = GameManager.Instance.ColorHex("#00A7AB"); ;
                    break;
                case ItemRare.Unique:
                    artifactUIs[i].price = 4;
                    artifactUIs[i].tle.color = GameManager.Instance.ColorHex("#BD2DFF"); ;
                    break;
                case ItemRare.Legendary:
                    artifactUIs[i].price = 5;
                    artifactUIs[i].tle.color = GameManager.Instance.ColorHex("#FF9600"); ;
                    break;
            }
            // Applies the same test override as the unit row: slot 0 shows the item named itemtest
            // at the randomly rolled price.
            if (i == 0 && itemtest != string.Empty)
            {
                foreach (var item in ItemManager.Instance.items)
                {
                    if (itemtest == item.Name)
                    {
                        artifactUIs[i].thisitem = item;
                        artifactUIs[i].setting();
                        storehave_state.Add(item);
                    }
                }
            }
            else
            {
                artifactUIs[i].thisitem = ransItem;
                artifactUIs[i].setting();
                storehave_state.Add(ransItem);
            }
        }
    }
    /// <summary>
    /// Holds the last item slot clicked; itembuy sets it and realbuy reads it.
    /// </summary>
    ArtifactUI select_itemUI;
    public unit_storeui select_unitUI;
    /// <summary>
    /// Tells realbuy which pending purchase RealBuy confirms: true for a unit from buy, false for
    /// an item from itembuy.
    /// </summary>
    public bool unitbuy;

    public TextMeshProUGUI rerollgoldtext;
    public TextMeshProUGUI itemrerollgoldtext;
    public Button castleHealBTN;
    /// <summary>
    /// Runs from an item slot's button. The ArtifactUI is looked up on the selected object's parent
    /// first, then on the object itself; if neither has one, the previous selection is reused. With
    /// enough Jam it opens the RealBuy confirmation, and nothing is spent until realbuy.
    /// </summary>
    public void itembuy()
    {
        if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<ArtifactUI>() != null)
            select_itemUI = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<ArtifactUI>();
        else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.GetComponent<ArtifactUI>() != null)
            select_itemUI = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.GetComponent<ArtifactUI>();
        if (GameManager.Instance.Jam >= select_itemUI.price)
        {
            unitbuy = false;
            RealBuy.SetActive(true);
        }
        else
        {
            NoGoldui.SetActive(true);
        }
    }


    /// <summary>
    /// Works like itembuy for units: the unit_storeui is looked up two levels above the selected
    /// object, then on the object itself. Gold rather than Jam is compared with the price before
    /// RealBuy opens.
    /// </summary>
    public void buy()
    {
        if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.parent.GetComponent<unit_storeui>() != null)
            select_unitUI = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.parent.GetComponent<unit_storeui>();
        else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.GetComponent<unit_storeui>() != null)
            select_unitUI = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.GetComponent<unit_storeui>();


        if (GameManager.Instance.Gold >= select_unitUI.price)
        {
            unitbuy = true;
            RealBuy.SetActive(true);
        }
        else
        {
            NoGoldui.SetActive(true);
        }
    }
    /// <summary>
    /// Completes whichever purchase unitbuy marks. The currency is not checked again here, so it
    /// relies on buy or itembuy having passed their check for the same selection.
    /// </summary>
    public void realbuy()
    {
        if (unitbuy)
        {
            // The bought unit is a copy of the offer. Buy_Unit item effects receive this copy
            // before it is placed, so anything they change on it carries onto the board.
            Unitstate state = select_unitUI.thisunit.DeepCopy();
            if (GameManager.Instance.cheat)
            {
                state.Lv = 2;
            }
            // Disables and hides the slot so it cannot be bought twice; the next setting call
            // turns it back on.
            select_unitUI.transform.GetComponent<Image>().raycastTarget = false;
            select_unitUI.transform.gameObject.SetActive(false);
            foreach (var item in ItemManager.Instance.haveitems)
            {
                if (item.situation == situation.Buy_Unit)
                {
                    ItemManager.Instance.itemPower(item, situation.Buy_Unit, null, null, 0, state);
                }
            }
            GameManager.Instance.Goldset(-select_unitUI.price);
            itemUI.SetActive(false);
            // Unit_board is switched on only for the Setting call, whose returned board slot is
            // stored as Unit_Board.Instance.select_unitUI, and then switched off. If Boradnowcheck
            // is active, the board reopens in its placement flow and the store hides itself.
            Unit_board.SetActive(true);
            Unit_Board.Instance.select_unitUI = Unit_board.GetComponent<Unit_Board>().Setting(state, false);
            Unit_board.SetActive(false);
            if (Boradnowcheck.activeSelf)
            {
                Unit_board.SetActive(true);
                Unit_Board.Instance.EQStart();
                Unit_Board.Instance.dark.SetActive(true);
                Unit_Board.Instance.batch.SetActive(true);
                Unit_Board.Instance.Selectui_UnitUI();
                Unit_Board.Instance.buybtn();
                this.gameObject.SetActive(false);
            }

        }
        else
        {
            // Spends Jam, hands a copy to ItemManager.GetItem and runs the Synergy-then-None
            // effects. Owned items are matched by reference to newitem rather than by Name as in
            // randomGetitem, so effects fire only if that same instance is in haveitems.
            item newitem = select_itemUI.thisitem.DeepCopy();
            item_lockuiimg.transform.parent.GetComponent<AnyKeyThisSelect>().selectthis();
            select_itemUI.transform.GetComponent<Image>().raycastTarget = false;
            select_itemUI.transform.gameObject.SetActive(false);
            GameManager.Instance.JamSet(-select_itemUI.price);
            ItemManager.Instance.GetItem(newitem);
            ItemManager.Instance.ItemExuiUI.SetActive(false);
            foreach (var item in ItemManager.Instance.haveitems)
            {
                if (item.situation == situation.Synergy)
                {
                    if (item == newitem)
                    {
                        ItemManager.Instance.itemPower(item, situation.Synergy, null, null, 0, null);
                    }
                }
            }
            foreach (var item in ItemManager.Instance.haveitems)
            {
                if (item.situation == situation.None)
                {
                    if (item == newitem)
                    {
                        ItemManager.Instance.itemPower(item, situation.None, null, null, 0, null);
                    }
                }
            }
            foreach (var unit in GameManager.Instance.nowunits_Pre)
            {
                unit.Statesetting();
            }

        }
    }
    /// <summary>
    /// Gold cost per unit reroll. The check uses ≤, so holding exactly this amount is enough.
    /// </summary>
    public float rerollgold = 500;
    public int itemrerollgold = 2;
    /// <summary>
    /// Regenerates the unit row and then charges. It runs even while the unit row is locked, since
    /// only storeOn checks the lock.
    /// </summary>
    public void reroll()
    {
        if (rerollgold <= GameManager.Instance.Gold)
        {
            setting();
            GameManager.Instance.Goldset(-rerollgold);
        }
        else
        {
            NoGoldui.SetActive(true);
        }
    }
    /// <summary>
    /// Regenerates the item row through ItemSetting, then charges itemrerollgold Jam, after the
    /// same ≤ check.
    /// </summary>
    public void itemreroll()
    {
        if (itemrerollgold <= GameManager.Instance.Jam)
        {
            ItemSetting();
            GameManager.Instance.JamSet(-itemrerollgold);
        }
        else
        {
            NoGoldui.SetActive(true);
        }
    }
    #endregion
    /// <summary>
    /// Spends 3000 Gold to refill the castle to hpMax and the player to Now_state.hp. It then
    /// disables the button until storeOn re-enables it on the next visit.
    /// </summary>
    public void CastleHeal()
    {
        if (GameManager.Instance.Gold >= 3000)
        {
            GameManager.Instance.castleSC.hp = GameManager.Instance.castleSC.hpMax;
            GameManager.Instance.player.hp = GameManager.Instance.player.Now_state.hp;
            GameManager.Instance.Goldset(-3000);
            castleHealBTN.interactable = false;
        }
        else
        {
            NoGoldui.SetActive(true);
        }
    }
    public Image item_lockuiimg;
    public Image unit_lockuiimg;
    public Sprite lockoff;
    public Sprite lockon;
    /// <summary>
    /// storeOn reads these to skip refreshing a row. Itemlockui and unitlockui flip them and swap
    /// the lock sprite and effect to match.
    /// </summary>
    private bool itemlock;
    private bool unitlock;
    public void Itemlockui()
    {
        itemlock=!itemlock;
        item_lockuiimg.sprite = itemlock ? lockon : lockoff;
        lockeff_item.gameObject.SetActive(itemlock);
    }
    public void unitlockui()
    {
        unitlock = !unitlock;
        unit_lockuiimg.sprite = unitlock ? lockon : lockoff;
        lockeff_unit.gameObject.SetActive(unitlock);
    }
    /// <summary>
    /// Keeps the player HP gauge current: 45 of 60 gives a fill of 0.75 and the text "45/60", with
    /// the current HP floored for the text. While timeScale is 0, EventSystem.UpdateModules is also
    /// called every frame.
    /// </summary>
    private void Update()
    {
        hpgage.fillAmount = GameManager.Instance.player.hp / GameManager.Instance.player.Now_state.hp;
        hpgagetext.text = Mathf.FloorToInt(GameManager.Instance.player.hp).ToString() + "/" + GameManager.Instance.player.Now_state.hp.ToString();
        if (Time.timeScale==0)
        {
            EventSystem.current.UpdateModules();
        }
    }
}
