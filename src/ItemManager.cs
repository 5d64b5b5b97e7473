/*
 * Applies the effects of collected items and shows their tooltip panels. Awake loads names, texts
 * and enums from the imported sheet into the item list and records the scene light's base
 * intensity. GetItem and removeitem change haveitems, and invenset then redraws the inventory
 * slots from it. itemPower is the entry point for effects: the caller passes the trigger, the item
 * and whatever context that trigger uses (bounce object, monster, damage number, unit state), and
 * the effect changes state held in GameManager, storemanager, Unit_Board and the player.
 * Coroutines and DOTween calls started here keep running after itemPower returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ExcelImporter;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Random = UnityEngine.Random;


/// <summary>
/// Scene-wide item component reached through Instance. It keeps the catalogue and the owned list,
/// and gathers every item effect into the itemPower switch.
/// </summary>
public class ItemManager : MonoBehaviour
{
    // ===================================직업룬==========================================
    public GameObject curse_skill;
    /// <summary>
    /// Prefab for the rune that fires Rcount × 2 projectiles in a ring around the player.
    /// </summary>
    public GameObject store_skill;
    /// <summary>
    /// Prefab for the rune whose single spawned object is scaled by Rcount × 0.5.
    /// </summary>
    public GameObject bunse_skill;
    /// <summary>
    /// Prefab spawned once at the player and once at each field unit of the matching job.
    /// </summary>
    public GameObject warrior_skill;
    /// <summary>
    /// Prefab field with no use in the code shown in this class.
    /// </summary>
    public GameObject dungun_skill;
    /// <summary>
    /// Prefab for the fantasy-team rune; its fant_skill component receives plusmana.
    /// </summary>
    public GameObject fant_Skill;
    /// <summary>
    /// Prefab for the otherworld-team rune; its this_pipe_wrench component receives fainting_Time.
    /// </summary>
    public GameObject twoworld_skill;
    /// <summary>
    /// Prefab for the trap-team rune, pushed forward from the player with a force of 80.
    /// </summary>
    public GameObject trap_skill;
    /// <summary>
    /// Prefab for the anomaly-team rune; it follows the player and its damage grows with the team
    /// count.
    /// </summary>
    public GameObject twoup_skill;
    /// <summary>
    /// Projectile that samaskill fires over and over, Rcount × 10 times in all.
    /// </summary>
    public GameObject samaskill_pre;
    // ==================================================================================
    public Tween currentTween;

    /// <summary>
    /// Imported sheet whose Sheet1 rows are copied into items by index in Awake. It is hidden in
    /// the Inspector but still serialized, so the asset reference comes from the scene data.
    /// </summary>
    [HideInInspector] public ItemData ItemData;

    /// <summary>
    /// Set in Awake to the first instance; later duplicates destroy their own GameObject.
    /// </summary>
    public static ItemManager Instance { get; private set; }

    /// <summary>
    /// Item catalogue. Entry i gets its text and enums from Sheet1 row i, so the list must have at
    /// least as many entries as the sheet has rows.
    /// </summary>
    public List<item> items;
    /// <summary>
    /// Items the player owns, in inventory-slot order. invenset maps entry i to slot child i.
    /// </summary>
    public List<item> haveitems;


    // ======================staticUI================================
    public Transform ItemContent;
    public GameObject ItemExuiUI;
    public GameObject invenItemExuiUI;
    public GameObject RiskItemExui;
    public TextMeshProUGUI itemnametext;
    public TextMeshProUGUI itemextext;
    public TextMeshProUGUI invenitemnametext;
    public TextMeshProUGUI invenitemextext;
    public TextMeshProUGUI RiskItemExtext;
    public TextMeshProUGUI RiskItemNametext;
    public Image itemexicon_s;
    public Image itemexiconback_s;
    public Image itemextle_s;

    /// <summary>
    /// Hit-trigger stacks, capped at 20 in itemPower. Nothing in this class lowers it again.
    /// </summary>
    public int angercount;

    //============================================================
    public void itemexON(item thisitem, Transform seletpos, bool right)
    {
        ItemExuiUI.SetActive(true);
        itemnametext.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable",
            thisitem.Name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        itemextext.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable",
            thisitem.Ex, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        itemexicon_s.sprite = thisitem.icon;
    }

    public void InvenitemexON(item thisitem, Transform seletpos)
    {
        // This tooltip is moved onto the hovered slot's position before it is shown. itemexON
        // shows its panel wherever that panel already stands.
        invenItemExuiUI.transform.position = seletpos.position;
        invenItemExuiUI.SetActive(true);
        invenitemnametext.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable",
            thisitem.Name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        invenitemextext.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable",
            thisitem.Ex, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
    }

    /// <summary>
    /// Risk-item tooltip, placed at the slot and shifted 17 units toward negative x when right is
    /// true. Example: a slot at (100, 50, 0) with right = true puts the panel at (83, 50, 0); with
    /// right = false it sits at (100, 50, 0).
    /// </summary>
    public void RiskitemexON(item thisitem, Transform seletpos, bool right)
    {
        RiskItemExui.transform.position = seletpos.position - (right ? new Vector3(17f, 0, 0) : Vector3.zero);
        RiskItemExui.SetActive(true);
        RiskItemNametext.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable",
            thisitem.Name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        RiskItemExtext.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable",
            thisitem.Ex, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
    }

    //============================staticUI==============================
    //========================ingameUI==========================
    public GameObject fire_item;
    public GameObject sword_item;
    public GameObject arrow_item;
    public GameObject splash_item;
    public GameObject laser_item;
    /// <summary>
    /// Scene light that the laser sequence fades. Its starting intensity is kept in savein.
    /// </summary>
    public Light D_light;
    /// <summary>
    /// Prefab used as the spawned monster in the wave-start ghoul case.
    /// </summary>
    public GameObject ghoul;


    /// <summary>
    /// Pet prefabs. When a pet item is taken, each copy is added to GameManager.pets and given a
    /// follow distance equal to the new pets count.
    /// </summary>
    public GameObject wizard;
    public GameObject warrior;
    public GameObject druid;

    //========================introUI==========================
    //===========================================================
    //--------------interaction-------------------------
    public GameObject Last_Arrow;
    public GameObject bluefire_item;
    /// <summary>
    /// Explosion prefab placed on each field unit 20 seconds after the mass-release item fires at
    /// wave start.
    /// </summary>
    public GameObject unitboom;
    /// <summary>
    /// Base intensity of D_light, read in Awake. The laser sequence and StopSequence fade back to
    /// it.
    /// </summary>
    private float savein;
    /// <summary>
    /// Counter appended to the meat item's buff name so each pickup gets its own name: the first is
    /// suffixed 0, the next 1, and so on.
    /// </summary>
    private int meatcount;

    /// <summary>
    /// Singleton setup comes first, so a duplicate component returns before it touches the shared
    /// item list or reads the light.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        // Copies sheet rows into the existing item objects. Enum.Parse throws if a sheet's Rare or
        // situation text matches no member of ItemRare or situation, so the sheet strings must
        // spell the enum names exactly.
        for (int i = 0; i < ItemData.Sheet1.Count; i++)
        {
            items[i].Name = ItemData.Sheet1[i].Name;
            items[i].Ex = ItemData.Sheet1[i].Ex;
            items[i].Rare = (ItemRare)Enum.Parse(typeof(ItemRare), ItemData.Sheet1[i].Rare);
            items[i].situation = (situation)Enum.Parse(typeof(situation), ItemData.Sheet1[i].situation);
        }

        // Recorded once here. If another script changes the light's intensity before Awake runs,
        // that value becomes the base the laser returns to.
        savein = D_light.intensity;
    }

    /// <summary>
    /// Adds the item to the owned list and redraws the inventory. The item's effect is not applied
    /// here; callers run itemPower for that.
    /// </summary>
    public void GetItem(item Getitem = null)
    {
        haveitems.Add(Getitem);
        invenset();
    }

    /// <summary>
    /// Returns the nearest spawned enemy within dis, or null when none qualifies or the list is
    /// missing. Distance is measured from this ItemManager's own transform, not from the player.
    /// With the default dis = 0, only an enemy at exactly the same position can be returned.
    /// Example: enemies at 3 and 7 with dis = 5 gives the one at 3.
    /// </summary>
    public GameObject FindClosestEnemyInRange(float dis = 0)
    {
        List<GameObject> enemies = GameManager.Instance.NowSpawnmobs;
        GameObject closestEnemy = null;
        float shortestDistance = Mathf.Infinity;

        if (enemies != null)
        {
            foreach (GameObject enemy in enemies)
            {
                float distanceToMainObject = Vector3.Distance(transform.position, enemy.transform.position);
                // Strict less-than keeps the first enemy found when two are equally close.
                if (distanceToMainObject < shortestDistance && distanceToMainObject <= dis)
                {
                    shortestDistance = distanceToMainObject;
                    closestEnemy = enemy;
                }
            }
        }

        return closestEnemy;
    }

    /// <summary>
    /// Redraws all inventory slots. First every slot is cleared (icon hidden, rarity backing
    /// hidden, item reference nulled), then the first haveitems.Count slots are filled in order.
    /// The second loop needs at least as many slot children as owned items; with more items than
    /// slots, GetChild goes out of range.
    /// </summary>
    public void invenset()
    {
        for (int j = 0; j < ItemContent.childCount; j++)
        {
            ItemContent.GetChild(j).GetComponent<itemUI>().icon.enabled = false;
            ItemContent.GetChild(j).GetComponent<itemUI>().backrare.gameObject.SetActive(false);
            ItemContent.GetChild(j).GetComponent<itemUI>().thisitem = null;
        }

        for (int i = 0; i < haveitems.Count; i++)
        {
            ItemContent.GetChild(i).GetComponent<itemUI>().icon.enabled = true;
            ItemContent.GetChild(i).GetComponent<itemUI>().backrare.gameObject.SetActive(true);
            // Settting gets the item after the icon and backing have been re-enabled, so it starts
            // from a visible slot.
            ItemContent.GetChild(i).GetComponent<itemUI>().Settting(haveitems[i]);
        }
    }

    /// <summary>
    /// Central effect dispatcher. ST picks the trigger and thisitem.Name picks the effect by its exact
    /// sheet name, so renaming an item in the sheet silently turns its effect off. The return value
    /// is num, changed only by the attack and castle-hit cases; every other case returns it
    /// unchanged.
    /// </summary>
    public float itemPower(item thisitem, situation ST = situation.None, bounceObj bounce_object = null,
        monster mob = null,
        float num = 0, Unitstate Unitstate = null)
    {
        // Each trigger reads only the context it needs. Bounce needs bounce_object, the enemy
        // triggers need mob, Buy_Unit needs Unitstate, and attack and Castle_Hit use num. Names
        // with no case under the given trigger fall through with no effect.
        switch (ST)
        {
            //situation = None일때
            case situation.None:
                // Fresh additive and multiplier buff objects are built on every None call, so
                // separate pickups never share the same state instance.
                plusstate bff = new plusstate();
                bff.state = new state();
                Xstate Xs = new Xstate();
                Xs.state = new state();

                switch (thisitem.Name)
                {
                    // Permanent multiplier buffs: the state field is set, the item name becomes
                    // the buff name, and an infinite duration keeps it until removed elsewhere.
                    // The sibling cases below differ only in which field and factor they set.
                    case "작은 칼":
                        Xs.state.attackdamage = 1.2f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    case "작은 신발":
                        Xs.state.speed = 1.5f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    case "작은 화살":
                        Xs.state.attackcool = 0.9f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    case "작은 망치":
                        Xs.state.attackscale = 1.05f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    // Additive dash-charge bonus. It goes straight into player.plusstates instead
                    // of through player.buff, unlike the magic-cloak case, which passes the same
                    // kind of object through buff.
                    case "작은 망토":
                        bff.state.dashcount_Max = 1;
                        bff.buffname = thisitem.Name;
                        bff.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.plusstates.Add(bff);
                        break;

                    // Army-wide multiplier, added to GameManager.allUnitXstate as a Deepcopy
                    // instead of a player buff, so later changes to Xs do not reach the stored
                    // entry.
                    case "낡은 깃발":
                        Xs.state.attackdamage = 1.1f;
                        GameManager.Instance.allUnitXstate.Add(Xs.state.Deepcopy());
                        break;

                    // Army-wide additive entry with mana −10, stored in allUnitstate; the larger
                    // stone further down stores −20.
                    case "작은 마나석":
                        bff.state.mana = -10;
                        GameManager.Instance.allUnitstate.Add(bff.state.Deepcopy());
                        break;

                    // Adds a permanent +200 hp additive buff and also heals 200 right away. The
                    // counter suffix gives each pickup its own buff name.
                    case "작은 고기":
                        bff.state.hp = 200;
                        bff.buffname = thisitem.Name + meatcount;
                        meatcount++;
                        bff.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(bff);
                        GameManager.Instance.player.heal(200);
                        break;

                    // Raising both max and current HP by 3000 leaves the missing amount unchanged.
                    // Example: 7000/10000 becomes 10000/13000.
                    case "단단한 벽돌":
                        GameManager.Instance.castleSC.hpMax += 3000;
                        GameManager.Instance.castleSC.hp += 3000;
                        break;

                    // Flag-only cases: they set a switch on the player, GameManager or store that
                    // other code checks later.
                    case "파동":
                        GameManager.Instance.player.wave = true;
                        break;

                    case "증원":
                        GameManager.Instance.player.synergy_item = true;
                        break;

                    case "질주":
                        GameManager.Instance.player.synerhy_Dashitem = true;
                        break;

                    case "전사의 검":
                        Xs.state.attackdamage = 2f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    case "도적의 신발":
                        Xs.state.speed = 3f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    case "궁수의 화살":
                        Xs.state.attackcool = 0.5f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    case "성기사의 망치":
                        Xs.state.attackscale = 1.2f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    case "영웅의 망토":
                        bff.state.dashcount_Max = 3;
                        bff.buffname = thisitem.Name;
                        bff.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.plusstates.Add(bff);
                        break;

                    case "마력의 깃발":
                        Xs.state.attackdamage = 1.5f;
                        GameManager.Instance.allUnitXstate.Add(Xs.state.Deepcopy());
                        break;

                    case "마나 원석":
                        bff.state.mana = 0.5f;
                        GameManager.Instance.allUnitXstate.Add(bff.state.Deepcopy());
                        break;

                    case "심판의 검":
                        GameManager.Instance.player.SOJ = true;
                        break;

                    case "사기 증진":
                        GameManager.Instance.player.PM = true;
                        break;

                    case "전설상점":
                        storemanager.Instance.L_store = true;
                        break;

                    case "돈뭉치":
                        GameManager.Instance.Goldset(10000);
                        break;

                    case "던전영혼 검":
                        GameManager.Instance.player.Item_dungun = true;
                        break;

                    case "번개 마법":
                        GameManager.Instance.player.eletrotwo();
                        break;

                    case "메테오":
                        GameManager.Instance.player.meteortwo();
                        break;


                    case "날카로운 칼":
                        Xs.state.attackdamage = 1.5f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    case "신속한 신발":
                        Xs.state.speed = 2f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    case "가벼운 화살":
                        Xs.state.attackcool = 0.8f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    case "묵직한 망치":
                        Xs.state.attackscale = 1.1f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        break;

                    case "마법망토":
                        bff.state.dashcount_Max = 2;
                        bff.buffname = thisitem.Name;
                        bff.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(bff);
                        break;

                    case "왕국 깃발":
                        Xs.state.attackdamage = 1.2f;
                        GameManager.Instance.allUnitXstate.Add(Xs.state.Deepcopy());
                        break;

                    case "큰 마나석":
                        bff.state.mana = -20;
                        GameManager.Instance.allUnitstate.Add(bff.state.Deepcopy());
                        break;

                    case "낡은 동전":
                        GameManager.Instance.Goldset(3000);
                        break;

                    // Store price and its label are set together so the shown reroll cost matches
                    // the value in use.
                    case "게시판":
                        storemanager.Instance.rerollgold = 100;
                        storemanager.Instance.rerollgoldtext.text = "100G";
                        break;

                    case "발굴 삽":
                        storemanager.Instance.itemrerollgold = 1;
                        storemanager.Instance.itemrerollgoldtext.text = "1";
                        break;

                    // Runs once. Each pass draws a rarity with the store's weighted random over
                    // storemanager.items, collects every template in UnitManager.Unitystate with
                    // that rarity, and hands DeepCopy of a uniformly chosen one to
                    // Unit_Board.Setting. At least one template must have the drawn rarity; with
                    // an empty list, Random.Range(0, 0) returns 0 and indexing throws.
                    case "신병":
                        for (int i = 0; i < 1; i++)
                        {
                            List<Unitstate> unitstates = new List<Unitstate>();
                            var rare = storemanager.Instance.GetWeightedRandom(storemanager.Instance.items);
                            foreach (var unitstate in UnitManager.Instance.Unitystate)
                            {
                                if (rare == unitstate.rare)
                                    unitstates.Add(unitstate);
                            }

                            var unit = unitstates[Random.Range(0, unitstates.Count())].DeepCopy();
                            storemanager.Instance.Unit_board.GetComponent<Unit_Board>()
                                .Setting(unit);
                        }

                        break;

                    // Same draw as the single recruit, repeated three times. Each pass draws its
                    // own rarity, so the three units can differ in rarity.
                    case "파티 고용":
                        for (int i = 0; i < 3; i++)
                        {
                            List<Unitstate> unitstates = new List<Unitstate>();
                            var rare = storemanager.Instance.GetWeightedRandom(storemanager.Instance.items);
                            foreach (var unitstate in UnitManager.Instance.Unitystate)
                            {
                                if (rare == unitstate.rare)
                                    unitstates.Add(unitstate);
                            }

                            var unit = unitstates[Random.Range(0, unitstates.Count())].DeepCopy();
                            storemanager.Instance.Unit_board.GetComponent<Unit_Board>()
                                .Setting(unit);
                        }

                        break;

                    // Caps the board at one unit, calls AllUEQ, then adds an army-wide ×2 attack
                    // multiplier.
                    case "솔로":
                        Unit_Board.Instance.UnitCount_Max = 1;
                        Unit_Board.Instance.AllUEQ();
                        Xs.state.attackdamage = 2;
                        GameManager.Instance.allUnitXstate.Add(Xs.state.Deepcopy());
                        break;

                    // Speed multiplier buff plus a player flag; both parts are set on the same
                    // pickup.
                    case "과속":
                        Xs.state.speed = 1.5f;
                        Xs.buffname = thisitem.Name;
                        Xs.bufftimeMax = Mathf.Infinity;
                        GameManager.Instance.player.buff(xstate: Xs);
                        GameManager.Instance.player.speeding_item = true;
                        break;

                    case "이사":
                        GameManager.Instance.twosa = true;
                        break;

                    // Orbiting-style projectiles created at the player with follow targeting the
                    // player. The blue variant below sets damage_Per to 0.6, twice the 0.3 used
                    // here.
                    case "화염구":
                        var fireball = Instantiate(fire_item, GameManager.Instance.player.transform.position,
                            Quaternion.identity);
                        fireball.GetComponent<follow>().target = GameManager.Instance.player.gameObject;
                        fireball.GetComponent<follow>().damage_Per = 0.3f;
                        break;

                    case "푸른 불":
                        var blueFire = Instantiate(bluefire_item, GameManager.Instance.player.transform.position,
                            Quaternion.identity);
                        blueFire.GetComponent<follow>().target = GameManager.Instance.player.gameObject;
                        blueFire.GetComponent<follow>().damage_Per = 0.6f;
                        break;

                    case "방출기":
                        GameManager.Instance.player.eletro();
                        break;

                    // followdis is read after the Add, so it equals the pet's 1-based place in the
                    // list. Example: with two pets already, the new one gets 3.
                    case "마법사":
                        var wizardPet = Instantiate(wizard, GameManager.Instance.player.transform.position, Quaternion.identity);
                        GameManager.Instance.pets.Add(wizardPet);
                        wizardPet.GetComponent<this_Pet>().followdis = GameManager.Instance.pets.Count;
                        break;

                    case "검사":
                        var warriorPet = Instantiate(warrior, GameManager.Instance.player.transform.position, Quaternion.identity);
                        GameManager.Instance.pets.Add(warriorPet);
                        warriorPet.GetComponent<this_Pet>().followdis = GameManager.Instance.pets.Count;
                        break;

                    case "드루이드":
                        var druidPet = Instantiate(druid, GameManager.Instance.player.transform.position, Quaternion.identity);
                        GameManager.Instance.pets.Add(druidPet);
                        druidPet.GetComponent<this_Pet>().followdis = GameManager.Instance.pets.Count;
                        break;

                    // Sets the sale flag and cuts the prices of the store entries already shown by
                    // 25%, refreshing each label. Example: 100 becomes 75. If the price-raise case
                    // also runs, the two factors multiply: 100 → 75 → 150.
                    case "세일":
                        storemanager.Instance.sale = true;
                        for (int i = 0; i < storemanager.Instance.unit_storeui.Count; i++)
                        {
                            storemanager.Instance.unit_storeui[i].price *= 0.75f;
                            storemanager.Instance.unit_storeui[i].pricetext.text =
                                storemanager.Instance.unit_storeui[i].price.ToString();
                        }

                        break;

                    // Doubles the current store prices and sets priceUP. Example: 120 becomes 240.
                    case "고급 용병":
                        storemanager.Instance.priceUP = true;
                        for (int i = 0; i < storemanager.Instance.unit_storeui.Count; i++)
                        {
                            storemanager.Instance.unit_storeui[i].price *= 2f;
                            storemanager.Instance.unit_storeui[i].pricetext.text =
                                storemanager.Instance.unit_storeui[i].price.ToString();
                        }

                        break;
                    // Awakening and memory items only switch a GameManager flag; the effect lives
                    // wherever that flag is read.
                    case "저주각성":
                        GameManager.Instance.NewItem_Curse = true;
                        break;
                    case "상인각성":
                        GameManager.Instance.NewItem_Merchant = true;
                        break;
                    case "분쇄각성":
                        GameManager.Instance.NewItem_Pulverizer = true;
                        break;
                    case "정비각성":
                        GameManager.Instance.NewItem_Maintenance = true;
                        break;
                    case "전사각성":
                        GameManager.Instance.NewItem_Warrior = true;
                        break;
                    case "속도각성":
                        GameManager.Instance.NewItem_Speed = true;
                        break;
                    case "초월각성":
                        GameManager.Instance.NewItem_Transcendence = true;
                        break;
                    case "저승각성":
                        GameManager.Instance.NewItem_Netherworld = true;
                        break;
                    case "던전각성":
                        GameManager.Instance.NewItem_Dungeon = true;
                        break;
                    case "판타지각성":
                        GameManager.Instance.NewItem_Fantasy = true;
                        break;
                    case "이계각성":
                        GameManager.Instance.NewItem_Otherworld = true;
                        break;
                    case "연주각성":
                        GameManager.Instance.NewItem_Performance = true;
                        break;
                    case "함정각성":
                        GameManager.Instance.Item_Trap = true;
                        break;
                    case "황야각성":
                        GameManager.Instance.NewItem_Wilderness = true;
                        break;
                    case "기사각성":
                        GameManager.Instance.NewItem_Knight = true;
                        break;
                    case "이상현상각성":
                        GameManager.Instance.Item_Anomalous_phenomenon = true;
                        break;
                    case "질투 영혼의 기억":
                        GameManager.Instance.NewItem_JealousSoul = true;
                        break;
                    case "천사의 기억":
                        GameManager.Instance.Item_angle = true;
                        break;
                    case "질주 영혼의 기억":
                        GameManager.Instance.NewItem_RunningSoul = true;
                        break;
                    case "상점주인의 기억":
                        GameManager.Instance.NewItem_Shopkeeper = true;
                        break;
                    case "바이킹의 기억":
                        GameManager.Instance.NewItem_Viking = true;
                        break;
                    case "슬레이어의 기억":
                        GameManager.Instance.NewItem_Slayer = true;
                        break;
                    case "대장장이의 기억":
                        GameManager.Instance.NewItem_Blacksmith = true;
                        break;
                    case "물약상인의 기억":
                        GameManager.Instance.NewItem_PotionMerchant = true;
                        break;
                    case "방랑자의 기억":
                        GameManager.Instance.NewItem_Wanderer = true;
                        break;
                    case "저주마녀의 기억":
                        GameManager.Instance.NewItem_CurseWitch = true;
                        break;
                    case "수리공의 기억":
                        GameManager.Instance.NewItem_Repairer = true;
                        break;
                    case "정화자의 기억":
                        GameManager.Instance.NewItem_Purifier = true;
                        break;
                    case "하루의 기억":
                        GameManager.Instance.NewItem_Haru = true;
                        break;
                    case "가시함정의 기억":
                        GameManager.Instance.NewItem_ThornTrap = true;
                        break;
                    case "대포의 기억":
                        GameManager.Instance.Item_Cannon = true;
                        break;
                    // Besides the flag, units named "용병" already on the field get their Peyote
                    // Item_buff at once. A unit with that name must carry a Peyote component or
                    // GetComponent returns null.
                    case "용병의 기억":
                        GameManager.Instance.Item_Peyote = true;
                        foreach (Unit unit in GameManager.Instance.nowunits_Pre)
                        {
                            if (unit.Name == "용병")
                            {
                                unit.buff(xstate: unit.GetComponent<Peyote>().Item_buff);
                            }
                        }

                        break;
                    case "기관사의 기억":
                        GameManager.Instance.Item_merry = true;
                        break;
                    case "작은 기사의 기억":
                        GameManager.Instance.Item_potty = true;
                        break;
                    case "귀신들린차의 기억":
                        GameManager.Instance.NewItem_HauntedCar = true;
                        break;
                    case "기묘한 표지판의 기억":
                        GameManager.Instance.NewItem_StrangeSign = true;
                        break;
                    case "천사의 링":
                        GameManager.Instance.Item_angle = true;
                        break;
                    case "바이킹의 망치":
                        GameManager.Instance.Item_hal = true;
                        break;
                    case "물약상인의 포션":
                        GameManager.Instance.Itme_postore = true;
                        break;
                    case "수리공의 렌치":
                        GameManager.Instance.Item_Repairman = true;
                        break;
                    case "대포알":
                        GameManager.Instance.Item_Cannon = true;
                        break;
                    // Same flag and immediate buff as the memory item above, reached by a
                    // different item name.
                    case "용병의 권총":
                        GameManager.Instance.Item_Peyote = true;
                        foreach (Unit unit in GameManager.Instance.nowunits_Pre)
                        {
                            if (unit.Name == "용병")
                            {
                                unit.buff(xstate: unit.GetComponent<Peyote>().Item_buff);
                            }
                        }

                        break;
                }

                // Recalculation runs after every None call, even when the name matched no case.
                // The army-wide lists are rebuilt before the player's own stats are set.
                GameManager.Instance.Allstate();
                GameManager.Instance.player.Statesetting();
                break;

            // Only this case changes num: the listed item doubles the incoming value, so 40 comes
            // back as 80. Other attack items return num unchanged.
            case situation.attack:
                switch (thisitem.Name)
                {
                    case "강화 타격":
                        num *= 2;
                        break;
                }

                break;

            // Rune cases share one pattern: scan the synergy list for an entry with the rune's job
            // or team and check set, count the current units of that job or team into Rcount, then
            // scale the effect by Rcount. The scan does not stop at the first match, so duplicate
            // matching entries repeat the effect.
            case situation.Skill:
                switch (thisitem.Name)
                {
                    case "저주의 룬":
                        foreach (var sj in GameManager.Instance.synergyJobs)
                        {
                            if (sj.job == Job.저주 && sj.check)
                            {
                                int Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.Job == Job.저주)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                // Fires Rcount projectiles, each with a random yaw and a random
                                // forward force between 0 and 400. Each homes on the nearest enemy
                                // within 1000 of this manager's position; that target can be null
                                // when nothing is in range.
                                for (int i = 0; i < Rcount; i++)
                                {
                                    GameObject skillob = Instantiate(curse_skill,
                                        GameManager.Instance.player.transform.position + new Vector3(0, 1f, 0),
                                        transform.rotation);
                                    skillob.transform.rotation =
                                        Quaternion.Euler(0f, Random.Range(0, 360), 0f);
                                    skillob.GetComponent<des>().damage = 1f;
                                    skillob.GetComponent<attack_enemy>().damage =
                                        GameManager.Instance.player.Now_state.attackdamage;
                                    skillob.GetComponent<Rigidbody>()
                                        .AddForce(skillob.transform.forward * (400f * Random.value));
                                    skillob.GetComponent<Player_Addfoce_Homing>().target =
                                        FindClosestEnemyInRange(1000);
                                }
                            }
                        }

                        break;

                    case "상인의 룬":
                        foreach (var sj in GameManager.Instance.synergyJobs)
                        {
                            if (sj.job == Job.상인 && sj.check)
                            {
                                int Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.Job == Job.상인)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                // Twice as many shots as matching units, spaced evenly around the
                                // player's facing. Example: 3 units gives 6 shots at 60° steps.
                                // With no units the loop does not run, so the 360 / Rcount step is
                                // never used.
                                Rcount *= 2;

                                for (int i = 0; i < Rcount; i++)
                                {
                                    GameObject skillob = Instantiate(store_skill,
                                        GameManager.Instance.player.transform.position + new Vector3(0, 1f, 0),
                                        GameManager.Instance.player.transform.rotation *
                                        Quaternion.Euler(0f, (360f / Rcount) * i, 0f));
                                    skillob.GetComponent<attack_enemy>().damage =
                                        GameManager.Instance.player.Now_state.attackdamage;
                                    skillob.GetComponent<Rigidbody>().AddForce(skillob.transform.forward * 800f);
                                }
                            }
                        }

                        break;

                    case "분쇄의 룬":
                        foreach (var sj in GameManager.Instance.synergyJobs)
                        {
                            if (sj.job == Job.분쇄자 && sj.check)
                            {
                                float Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.Job == Job.분쇄자)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                GameObject skillob = Instantiate(bunse_skill,
                                    GameManager.Instance.player.transform.position + new Vector3(0, 1f, 0),
                                    GameManager.Instance.player.transform.rotation);
                                skillob.GetComponent<attack_enemy>().damage =
                                    GameManager.Instance.player.Now_state.attackdamage;
                                // Scale grows with the count: 2 units keeps the prefab size (×1),
                                // 4 units doubles it. With zero matching units the object is
                                // scaled to zero.
                                skillob.transform.localScale *= (Rcount * 0.5f);
                            }
                        }

                        break;

                    case "정비의 룬":
                        foreach (var sj in GameManager.Instance.synergyJobs)
                        {
                            if (sj.job == Job.정비사 && sj.check)
                            {
                                float Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.Job == Job.정비사)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                // Heals 25% of max castle HP per matching unit, then clamps to
                                // max. Example: max 10000, hp 6000, 2 units gives 6000 + 5000 =
                                // 11000, clamped to 10000.
                                GameManager.Instance.castleSC.hp += (GameManager.Instance.castleSC.hpMax * (0.25f * Rcount));
                                if (GameManager.Instance.castleSC.hp >= GameManager.Instance.castleSC.hpMax)
                                {
                                    GameManager.Instance.castleSC.hp = GameManager.Instance.castleSC.hpMax;
                                }
                            }
                        }

                        break;

                    case "전사의 룬":
                        foreach (var sj in GameManager.Instance.synergyJobs)
                        {
                            if (sj.job == Job.전사 && sj.check)
                            {
                                // One wave at the player, then one at each field unit of the
                                // warrior job. Every wave uses the player's attack damage, not the
                                // unit's.
                                GameObject skillob = Instantiate(warrior_skill,
                                    GameManager.Instance.player.transform.position + new Vector3(0, 1f, 0),
                                    GameManager.Instance.player.transform.rotation);
                                skillob.GetComponent<attack_enemy>().damage =
                                    GameManager.Instance.player.Now_state.attackdamage;
                                foreach (Unit unit in GameManager.Instance.nowunits_Pre)
                                {
                                    if (unit.GetComponent<Unit>().US.Job == Job.전사)
                                    {
                                        GameObject skillobj = Instantiate(warrior_skill,
                                            unit.transform.position + new Vector3(0, 1f, 0),
                                            unit.transform.rotation);
                                        skillobj.GetComponent<attack_enemy>().damage =
                                            GameManager.Instance.player.Now_state.attackdamage;
                                    }
                                }
                            }
                        }

                        break;

                    case "속도의 룬":
                        foreach (var sj in GameManager.Instance.synergyJobs)
                        {
                            if (sj.job == Job.속도광 && sj.check)
                            {
                                float Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.Job == Job.속도광)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                // Tries Rcount times to add one dash charge, stopping at
                                // dashcount_Max, and resets dashtime on each charge added.
                                for (int i = 0; i < Rcount; i++)
                                {
                                    if (GameManager.Instance.player.dashcount <
                                        GameManager.Instance.player.Now_state.dashcount_Max)
                                    {
                                        GameManager.Instance.player.dashtime = 0;
                                        GameManager.Instance.player.dashcount += 1;
                                    }
                                }

                                // Dash UI refresh: every slot's third child image is emptied, then
                                // the first (max − 1 − dashcount) slots are filled. Example: max 3
                                // and dashcount 1 leaves slot 0 filled and slots 1 and 2 empty.
                                // Dash_manager needs at least dashcount_Max children.
                                for (int i = 0; i < GameManager.Instance.player.Now_state.dashcount_Max; i++)
                                {
                                    GameManager.Instance.player.Dash_manager.transform.GetChild(i).GetChild(2)
                                        .GetComponent<Image>()
                                        .fillAmount = 0;
                                }

                                for (int i = 0;
                                     i < (GameManager.Instance.player.Now_state.dashcount_Max - 1f -
                                          GameManager.Instance.player.dashcount);
                                     i++)
                                {
                                    GameManager.Instance.player.Dash_manager.transform.GetChild(i).GetChild(2)
                                        .GetComponent<Image>()
                                        .fillAmount = 1f;
                                }
                            }
                        }

                        break;

                    case "초월의 룬":
                        foreach (var sj in GameManager.Instance.synergyJobs)
                        {
                            if (sj.job == Job.초월자 && sj.check)
                            {
                                float Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.Job == Job.초월자)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                // The same plusstate object is passed to the player and to every
                                // field unit. Example: 3 units gives criper 30 for 10 seconds.
                                bff = new plusstate();
                                bff.state = new state();
                                bff.state.criper = 10f * Rcount;
                                bff.buffname = thisitem.Name;
                                bff.bufftimeMax = 10f;
                                GameManager.Instance.player.buff(bff);
                                foreach (Unit unit in GameManager.Instance.nowunits_Pre)
                                {
                                    unit.buff(plusstate: bff);
                                }
                            }
                        }

                        break;

                    case "저승의 룬":
                        // The team runes below scan synergyteams instead of synergyJobs and count
                        // units by team.
                        foreach (var sj in GameManager.Instance.synergyteams)
                        {
                            if (sj.team == team.저승 && sj.check)
                            {
                                float Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.team == team.저승)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                bff = new plusstate();
                                bff.state = new state();
                                // attackscale equals the raw unit count, so 2 units give an
                                // additive 2 for 5 seconds. Only the player gets this buff.
                                bff.state.attackscale = Rcount;
                                bff.buffname = thisitem.Name;
                                bff.bufftimeMax = 5f;
                                GameManager.Instance.player.buff(bff);
                            }
                        }

                        break;

                    case "던전의 룬":
                        foreach (var sj in GameManager.Instance.synergyteams)
                        {
                            if (sj.team == team.던전 && sj.check)
                            {
                                // Dungeon-team units trigger whichever passive component they
                                // carry. A unit with more than one of these components runs each
                                // one; the storeman passive is called with false.
                                foreach (Unit unit in GameManager.Instance.nowunits_Pre)
                                {
                                    if (unit.GetComponent<Unit>().US.team == team.던전)
                                    {
                                        if (unit.GetComponent<storeman>() != null)
                                        {
                                            unit.GetComponent<storeman>()
                                                .passive(unit.transform, false);
                                        }

                                        if (unit.GetComponent<hal>() != null)
                                        {
                                            unit.GetComponent<hal>().passive(unit.transform);
                                        }

                                        if (unit.GetComponent<slayer>() != null)
                                        {
                                            unit.GetComponent<slayer>().passive(unit.transform);
                                        }
                                    }
                                }
                            }
                        }

                        break;

                    case "판타지 룬":
                        foreach (var sj in GameManager.Instance.synergyteams)
                        {
                            if (sj.team == team.판타지 && sj.check)
                            {
                                float Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.team == team.판타지)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                GameObject sk = Instantiate(fant_Skill,
                                    GameManager.Instance.player.transform.position,
                                    GameManager.Instance.player.transform.rotation);
                                // Mana gain grows by 0.02 per fantasy-team unit. Example: 5 units
                                // gives 0.1.
                                sk.GetComponent<fant_skill>().plusmana = Rcount * 0.02f;
                            }
                        }

                        break;

                    case "이계의 룬":
                        foreach (var sj in GameManager.Instance.synergyteams)
                        {
                            if (sj.team == team.이계인 && sj.check)
                            {
                                float Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.team == team.이계인)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                GameObject sk = Instantiate(twoworld_skill,
                                    GameManager.Instance.player.transform.position,
                                    GameManager.Instance.player.transform.rotation);
                                // Stun time is 0.5 seconds per matching unit. Example: 4 units
                                // gives 2.
                                sk.GetComponent<this_pipe_wrench>().fainting_Time = Rcount * 0.5f;
                            }
                        }

                        break;

                    case "연주의 룬":
                        foreach (var sj in GameManager.Instance.synergyteams)
                        {
                            if (sj.team == team.연주자 && sj.check)
                            {
                                float Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.team == team.연주자)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                // Input is read at the moment itemPower runs, so the cooldown
                                // change only happens in a frame where a listed button went down.
                                // Each press adds Rcount × 1.5 (4 units: 6) to the Luna cooldowns
                                // when charcount is 0 and to the Solar cooldowns otherwise. The
                                // right mouse button or joystick 5 changes the Q-skill cooldown,
                                // and Q or joystick 4 changes the mouse-skill cooldown.
                                if (charmanager.Instance.charcount == 0)
                                {
                                    if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.JoystickButton5))
                                    {
                                        GameManager.Instance.player.Luna_Qskill_cool += (Rcount * 1.5f);
                                    }

                                    if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.JoystickButton4))
                                    {
                                        GameManager.Instance.player.Luna_Mouseskill_cool += (Rcount * 1.5f);
                                    }
                                }
                                else
                                {
                                    if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.JoystickButton5))
                                    {
                                        GameManager.Instance.player.Solar_Qskill_cool += (Rcount * 1.5f);
                                    }

                                    if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.JoystickButton4))
                                    {
                                        GameManager.Instance.player.Solar_Mouseskill_cool += (Rcount * 1.5f);
                                    }
                                }
                            }
                        }

                        break;

                    case "함정의 룬":

                        foreach (var sj in GameManager.Instance.synergyteams)
                        {
                            if (sj.team == team.함정 && sj.check)
                            {
                                float Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.team == team.함정)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                GameObject skillob = Instantiate(trap_skill,
                                    GameManager.Instance.player.transform.position + new Vector3(0, 1f, 0),
                                    GameManager.Instance.player.transform.rotation);
                                // Damage is half the player's attack per trap-team unit. Example:
                                // attack 40 and 3 units gives 60.
                                skillob.GetComponent<attack_enemy>().damage =
                                    GameManager.Instance.player.Now_state.attackdamage * 0.5f * Rcount;
                                skillob.GetComponent<Rigidbody>().AddForce(skillob.transform.forward * 80f);
                            }
                        }

                        break;

                    case "황야의 룬":
                        foreach (var sj in GameManager.Instance.synergyteams)
                        {
                            if (sj.team == team.황야 && sj.check)
                            {
                                int Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.team == team.황야)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                // The volley runs as a coroutine, so itemPower returns before the
                                // shots finish.
                                StartCoroutine(samaskill(Rcount));
                            }
                        }

                        break;

                    case "기사의 룬":
                        foreach (var sj in GameManager.Instance.synergyteams)
                        {
                            if (sj.team == team.기사 && sj.check)
                            {
                                foreach (Unit unit in GameManager.Instance.nowunits_Pre)
                                {
                                    if (unit.GetComponent<Unit>().US.team == team.기사)
                                    {
                                        // Only knight-team units that carry a Potty component
                                        // react; other knight-team units are skipped.
                                        if (unit.GetComponent<Potty>() != null)
                                        {
                                            unit.GetComponent<Potty>().skill_item();
                                        }
                                    }
                                }
                            }
                        }

                        break;

                    case "이상한 룬":
                        foreach (var sj in GameManager.Instance.synergyteams)
                        {
                            if (sj.team == team.이상현상 && sj.check)
                            {
                                int Rcount = 0;
                                foreach (var unitstate in GameManager.Instance.nowUnits)
                                {
                                    if (unitstate.team == team.이상현상)
                                    {
                                        Rcount += 1;
                                    }
                                }

                                GameObject skillob = Instantiate(twoup_skill,
                                    GameManager.Instance.player.transform.position + new Vector3(0, 0.1f, 0),
                                    GameManager.Instance.player.transform.rotation);
                                // Damage is 0.2 × attack per anomaly unit, and the object follows
                                // the player. Example: attack 50 and 2 units gives 20.
                                skillob.GetComponent<attack_enemy>().damage =
                                    GameManager.Instance.player.Now_state.attackdamage * 0.2f * Rcount;
                                skillob.GetComponent<follow>().target = GameManager.Instance.player.gameObject;
                            }
                        }

                        break;
                }

                break;

            case situation.Bounce:
                switch (thisitem.Name)
                {
                    case "마력 지팡이":
                        // The bounce item effects only run once the object's bounce count has
                        // reached zero or below. The power factor of 0.8 and the size factor of
                        // 1.5 then apply to that same object.
                        if (bounce_object.GetComponent<bounceObj>().maxcount <= 0)
                        {
                            bounce_object.addpower *= 0.8f;
                            bounce_object.transform.localScale *= 1.5f;
                        }

                        break;

                    case "복제 지팡이":
                        if (bounce_object.GetComponent<bounceObj>().maxcount <= 0)
                        {
                            // The position is saved before the delay so the clone appears where
                            // the object was when the item fired, even if the original moves or is
                            // gone by then.
                            Vector3 savepos = bounce_object.transform.position;
                            GameObject BO = null;
                            // After 0.3 s a copy is launched with force 3500 and marked notbounce.
                            // OnComplete fires after that callback, and 2 s later the flag is
                            // cleared. BO is set in the first callback and read in the second, so
                            // that order matters.
                            DOVirtual.DelayedCall(0.3f, () =>
                            {
                                BO = Instantiate(bounce_object.gameObject, savepos,
                                    bounce_object.transform.rotation);
                                BO.GetComponent<Rigidbody>()
                                    .AddForce(BO.transform.forward * 3500f);
                                BO.GetComponent<bounceObj>().notbounce = true;
                            }).OnComplete(() =>
                            {
                                DOVirtual.DelayedCall(2f, () => { BO.GetComponent<bounceObj>().notbounce = false; });
                            });
                        }

                        break;
                }

                break;

            case situation.Buy_Unit:
                switch (thisitem.Name)
                {
                    case "복제석":
                        // Puts DeepCopy of the purchased unit's state onto the board, then removes
                        // this item, so it works on only one purchase. Unitstate must be passed
                        // for this trigger.
                        Unit_Board.Instance.Setting(Unitstate.DeepCopy());
                        StartCoroutine(removeitem(thisitem));
                        break;
                }

                break;
            case situation.Castle_Hit:
                switch (thisitem.Name)
                {
                    // Sends the castle hit's damage to the player's damage_Calculate with the
                    // castle as source and returns 0, so the caller sees no castle damage.
                    // Example: num 300 goes to the player and 0 comes back.
                    case "방패":
                        GameManager.Instance.player.damage_Calculate(GameManager.Instance.castle, num);
                        num = 0;
                        break;
                }

                break;

            case situation.Dash:
                Xstate Xd = new Xstate();
                Xd.state = new state();
                switch (thisitem.Name)
                {
                    case "초록 망토":
                        // Heals 2% of the player's current hp stat on each dash. Example: 1500
                        // heals 30.
                        GameManager.Instance.player.heal(GameManager.Instance.player.Now_state.hp * 0.02f);
                        break;

                    // Attack ×2 for one second after a dash. The buff name is the item name for
                    // every dash.
                    case "붉은 망토":
                        Xd.state.attackdamage = 2f;
                        Xd.buffname = thisitem.Name;
                        Xd.bufftimeMax = 1f;
                        GameManager.Instance.player.buff(xstate: Xd);
                        break;
                }

                break;

            case situation.enemy_death:
                switch (thisitem.Name)
                {
                    // The death trigger only sets a flag on the dying monster, so mob must be
                    // passed.
                    case "시체 폭탄":
                        mob.deathBoom = true;
                        break;
                }

                break;

            case situation.enemy_spawn:
                switch (thisitem.Name)
                {
                    case "저주 마법진":
                        // Spawn effects change the monster's defaults and stats; Statesetting is
                        // called after the switch for every spawn, whether or not an item matched.
                        mob.Default_state.speed *= 0.8f;
                        break;

                    case "약점 공격":
                        if (mob.boss)
                            mob.Weakness_Attack = true;
                        break;

                    // Boss-only, one-shot: the arrow homes on the boss within 0.2 s for half its
                    // HP at spawn, and the item is removed after 0.1 s.
                    case "회심의 일격":
                        if (mob.boss)
                        {
                            var arrow = Instantiate(Last_Arrow, GameManager.Instance.player.transform.position,
                                Quaternion.identity);
                            arrow.GetComponent<Homing>().target = mob.gameObject.transform;
                            arrow.GetComponent<Homing>().damage = mob.HP * 0.5f;
                            arrow.GetComponent<Homing>().moveDuration = 0.2f;
                            StartCoroutine(removeitem(thisitem));
                        }

                        break;
                }

                mob.Statesetting();
                break;

            case situation.Player_Attack:
                switch (thisitem.Name)
                {
                    // Sword projectile at half attack, pushed with force 2000. Its scale copies
                    // the x scale of the player's attack effect on all three axes, so the
                    // projectile stays uniform even if attackeff is not.
                    case "검기 마법":
                        var sword = Instantiate(sword_item, GameManager.Instance.player.transform.position,
                            GameManager.Instance.player.transform.rotation);
                        sword.GetComponent<attack_enemy>().damage =
                            GameManager.Instance.player.Now_state.attackdamage * 0.5f;
                        sword.GetComponent<Rigidbody>().AddForce(sword.transform.forward * 2000f);
                        sword.transform.localScale = new Vector3(
                            GameManager.Instance.player.attackeff.transform.localScale.x,
                            GameManager.Instance.player.attackeff.transform.localScale.x,
                            GameManager.Instance.player.attackeff.transform.localScale.x);
                        break;

                    case "화살":
                        // Random.value > 0.7 gives about a 30% chance per attack. The arrow
                        // appears 5 units in front of the player and deals 0.3 × attack.
                        if (Random.value > 0.7f)
                        {
                            var arrow = Instantiate(arrow_item,
                                GameManager.Instance.player.transform.position +
                                GameManager.Instance.player.transform.forward * 5,
                                GameManager.Instance.player.transform.rotation);
                            arrow.GetComponent<attack_enemy>().damage =
                                GameManager.Instance.player.Now_state.attackdamage * 0.3f;
                        }

                        break;

                    case "충격파":
                        // The counter goes up before the check, so a wave fires on every 11th call
                        // (when the counter reaches 11) and resets to 0.
                        GameManager.Instance.player.splashcount += 1;
                        if (GameManager.Instance.player.splashcount > 10)
                        {
                            var wave = Instantiate(splash_item, GameManager.Instance.player.transform.position,
                                GameManager.Instance.player.transform.rotation);
                            wave.transform.GetChild(0).GetComponent<attack_enemy>().damage =
                                GameManager.Instance.player.Now_state.attackdamage;
                            GameManager.Instance.player.splashcount = 0;
                        }

                        break;
                    case "거대 충격파":
                        // Fires on every 6th call. The loop runs for i = −1 and 0, and the ternary
                        // turns 0 into 1, giving yaw offsets of −90° and +90°: one wave to each
                        // side, red, at double size.
                        GameManager.Instance.player.splashcount_two += 1;
                        if (GameManager.Instance.player.splashcount_two > 5)
                        {
                            for (int i = -1; i < 1; i++)
                            {
                                var wave = Instantiate(splash_item, GameManager.Instance.player.transform.position,
                                    GameManager.Instance.player.transform.rotation *
                                    Quaternion.Euler(0, 90 * (i == 0 ? 1 : i), 0));
                                var particles = wave.GetComponentsInChildren<ParticleSystem>();
                                foreach (ParticleSystem p in particles)
                                {
                                    p.startColor = Color.red;
                                }

                                wave.transform.localScale *= 2f;
                                wave.transform.GetChild(0).GetComponent<attack_enemy>().damage =
                                    GameManager.Instance.player.Now_state.attackdamage;
                            }

                            GameManager.Instance.player.splashcount_two = 0;
                        }

                        break;
                    // Uses the same −90°/+90° pair as the large shockwave, so this sends two side
                    // swords with the forward sword's damage, force and scale rules.
                    case "쌍검 마법":
                        for (int i = -1; i < 1; i++)
                        {
                            var sideSword = Instantiate(sword_item, GameManager.Instance.player.transform.position,
                                GameManager.Instance.player.transform.rotation *
                                Quaternion.Euler(0, 90 * (i == 0 ? 1 : i), 0));
                            sideSword.GetComponent<attack_enemy>().damage =
                                GameManager.Instance.player.Now_state.attackdamage * 0.5f;
                            sideSword.GetComponent<Rigidbody>().AddForce(sideSword.transform.forward * 2000f);
                            sideSword.transform.localScale = new Vector3(
                                GameManager.Instance.player.attackeff.transform.localScale.x,
                                GameManager.Instance.player.attackeff.transform.localScale.x,
                                GameManager.Instance.player.attackeff.transform.localScale.x);
                        }

                        break;
                }

                break;

            case situation.Player_Hit:
                plusstate ph = new plusstate();
                ph.state = new state();
                switch (thisitem.Name)
                {
                    case "분노":
                        // Each hit below 20 stacks adds an army-wide +1 attack entry and
                        // recalculates at once. After 20 hits further hits do nothing. The count
                        // lives on the component, not on the item.
                        if (angercount < 20)
                        {
                            angercount += 1;
                            ph.state.attackdamage = 1;
                            GameManager.Instance.allUnitstate.Add(ph.state.Deepcopy());
                            GameManager.Instance.Allstate();
                        }

                        break;
                }


                break;

            case situation.Synergy:
                switch (thisitem.Name)
                {
                    // Synergy items set GameManager flags, and the same recalculation as the None
                    // trigger follows the switch.
                    case "상인의 가계부":
                        GameManager.Instance.Item_Merchant = true;
                        break;
                    case "분쇄자의 망치":
                        GameManager.Instance.Item_Crusher = true;
                        break;
                    case "정비사의 랜치":
                        GameManager.Instance.Item_Mechanic = true;
                        break;
                    case "전사의 투구":
                        GameManager.Instance.Item_Warrior = true;
                        break;
                    case "속도광의 바퀴":
                        GameManager.Instance.Item_Speedster = true;
                        break;
                    // This name also has a case under the Skill trigger; the trigger the caller
                    // passes decides which code runs.
                    case "저승의 룬":
                        GameManager.Instance.Item_The_afterlife = true;
                        break;
                    case "이계의 별":
                        GameManager.Instance.Item_Otherworld = true;
                        break;
                    case "연주자의 음표":
                        GameManager.Instance.Item_Performer = true;
                        break;
                    case "함정부품":
                        GameManager.Instance.Item_Trap = true;
                        break;
                    case "황야의 보석":
                        GameManager.Instance.Item_Wilderness = true;
                        break;
                    case "이상한 돌":
                        GameManager.Instance.Item_Anomalous_phenomenon = true;
                        break;
                    case "저주사의 마법":
                        GameManager.Instance.Item_Curse = true;
                        break;
                    case "초월자의 힘":
                        GameManager.Instance.Item_Transcendence = true;
                        break;
                    case "판타지 마나":
                        GameManager.Instance.Item_Fantasy = true;
                        break;
                    case "질주의 룬":
                        GameManager.Instance.Item_rider = true;
                        break;
                    case "슬레이어의 투자":
                        GameManager.Instance.Item_Slayer = true;
                        break;
                    case "방랑자의 폭탄":
                        GameManager.Instance.Item_boom = true;
                        break;
                    case "정화자의 망치":
                        GameManager.Instance.Item_Nia = true;
                        break;
                    case "기관사의 총알":
                        GameManager.Instance.Item_merry = true;
                        break;
                    case "작은기사의 정신":
                        GameManager.Instance.Item_potty = true;
                        break;
                    case "귀신들린차의 엔진":
                        GameManager.Instance.Item_oldcar = true;
                        break;
                }

                GameManager.Instance.Allstate();
                GameManager.Instance.player.Statesetting();
                break;

            case situation.Unit_Attack:
                switch (thisitem.Name)
                {
                    case "간식":
                        GameManager.Instance.snackCount();
                        break;
                }

                break;

            case situation.WaveStart:
                switch (thisitem.Name)
                {
                    // Wave-start effects repeat on each call with this trigger. Shield, gold and
                    // gems are applied again every wave.
                    case "보호막":
                        GameManager.Instance.player.shild.SetActive(true);
                        break;

                    case "초기 자금":
                        GameManager.Instance.Goldset(500);
                        break;

                    case "레이저포":
                        // Killing the running tween first stops an older laser sequence from
                        // overlapping this one.
                        if (currentTween != null)
                        {
                            currentTween.Kill();
                        }

                        // Three-step light sequence: fade to just above base over 10 s, then to
                        // dark over 5 s. Then the laser fires, the camera shakes, and the light
                        // fades back to base over 5 s. currentTween is updated at each step so
                        // StopSequence can always stop the current one.
                        currentTween = D_light.DOIntensity(savein + 0.01f, 10f).OnComplete(() =>
                        {
                            currentTween = D_light.DOIntensity(0f, 5f).OnComplete(() =>
                            {
                                laserinvoke();
                                GameManager.Instance.cameraShake();
                                currentTween = D_light.DOIntensity(savein, 5f);
                            });
                        });
                        break;
                    case "괴물소환":
                        mobstate ghoulstate = new mobstate();
                        // The ghoul's stats come from the mob entry at index 4 × stageCount, so
                        // stage 0 uses entry 0 and stage 2 uses entry 8; the list must be that
                        // long. HP and attack are doubled, speed is ×1.5, and cooldown is copied
                        // unchanged.
                        ghoulstate.hp = GameManager.Instance.mobs[(4 * GameManager.Instance.stageCount)].hp * 2f;
                        ghoulstate.attackdamage = GameManager.Instance.mobs[(4 * GameManager.Instance.stageCount)].attackdamage * 2f;
                        ghoulstate.speed = GameManager.Instance.mobs[(4 * GameManager.Instance.stageCount)].speed * 1.5f;
                        ghoulstate.attackcool = GameManager.Instance.mobs[(4 * GameManager.Instance.stageCount)].attackcool;
                        ghoulstate.name = "ghoul";
                        ghoulstate.scale = 3f;
                        ghoulstate.prefab = ghoul;
                        ghoulstate.T_state = "문";
                        ghoulstate.A_state = "문";
                        ghoulstate.dis = 0.9f;
                        GameManager.Instance.mobSpawn(null, ghoulstate, false);
                        break;
                    case "보석주머니":
                        GameManager.Instance.JamSet(2);
                        break;
                    case "대규모 방출":
                        // After 20 s an explosion spawns at each unit then on the field, each
                        // dealing twice the player's attack at that moment. Units are counted when
                        // the delay ends, not when the wave starts.
                        DOVirtual.DelayedCall(20f, () =>
                        {
                            for (int i = 0; i < GameManager.Instance.nowunits_Pre.Count; i++)
                            {
                                GameObject skillob = Instantiate(unitboom,
                                    GameManager.Instance.nowunits_Pre[i].transform.position,Quaternion.identity);
                                skillob.GetComponent<attack_enemy>().damage =
                                    GameManager.Instance.player.Now_state.attackdamage * 2;
                            }
                        });
                        break;
                }

                break;
        }

        // For triggers other than attack and Castle_Hit, this is the num the caller passed in.
        return num;
    }

    /// <summary>
    /// Cancels the laser effect: hides the beam, kills the current fade step, and sets the light
    /// straight back to the saved base intensity.
    /// </summary>
    public void StopSequence()
    {
        laser_item.SetActive(false);
        if (currentTween != null)
        {
            currentTween.Kill();
        }

        D_light.intensity = savein;
    }

    //------------------------직업---------------------------
    public IEnumerator removeitem(item thisitem)
    {
        yield return new WaitForSecondsRealtime(0.1f);
        haveitems.Remove(thisitem);
        invenset();
    }

    /// <summary>
    /// Fires count × 10 projectiles, one every 0.05 real seconds, each in a random direction with
    /// force 800 and 0.3 × the player's attack at that moment. Example: count 3 gives 30 shots over
    /// about 1.5 s; count 0 fires none.
    /// </summary>
    public IEnumerator samaskill(int count)
    {
        int shots = 0;
        while (shots < count * 10)
        {
            GameObject skillob = Instantiate(samaskill_pre,
                GameManager.Instance.player.transform.position + new Vector3(0, 1f, 0),
                GameManager.Instance.player.transform.rotation);
            skillob.transform.rotation =
                Quaternion.Euler(0f, Random.Range(0, 360), 0f);
            skillob.GetComponent<attack_enemy>().damage =
                GameManager.Instance.player.Now_state.attackdamage * 0.3f;
            skillob.GetComponent<Rigidbody>()
                .AddForce(skillob.transform.forward * 800f);
            yield return new WaitForSecondsRealtime(0.05f);
            shots++;
        }
    }

    /// <summary>
    /// Beam damage is the player's attack plus the attack of every field unit, read when the beam
    /// fires. Example: player 50 and three units at 20 gives 110.
    /// </summary>
    public void laserinvoke()
    {
        laser_item.SetActive(true);
        float dam = GameManager.Instance.player.Now_state.attackdamage;
        foreach (Unit unit in GameManager.Instance.nowunits_Pre)
        {
            dam += unit.Now_state.attackdamage;
        }

        laser_item.GetComponent<attack_enemy>().damage = dam;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
