/*
 * Drives the unit management screen. It switches between the unit, item, fusion and synergy
 * panels, keeps a 100-slot inventory (unitUIs) and a grid of board slots (equnitUIs) in step with
 * GameManager's nowUnits and nowunits_Pre lists, and fills a synergy info panel from UnitManager's
 * per-team and per-job lists. Every inventory or board slot is linked both ways through C_unitUI
 * to a counterpart built by fusionManager, so moving a unit means carrying its Unitstate copy, its
 * scene prefab, that link and any Wallbuff state together. Setting puts units into the first empty
 * inventory slot, UnEQ and AllUEQ move board units back there, Sell and AllSell destroy them, and
 * the drag code in Update moves or swaps units between board slots. UnEQ, Sell, AllSell and AllUEQ
 * finish with GameManager.SynergyCheck, and UnEQ, Sell, eqbtn and EQStart also re-sort the visible
 * inventory through invenarray.
 */
using DG.Tweening;
using DG.Tweening.Core.Easing;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

/// <summary>
/// Scene singleton reached through Instance. Its parameterless public methods act on select_unitUI,
/// the slot currently picked, so that field must point at a real slot before Sell, UnEQ, priceset
/// or EQStart run.
/// </summary>
public class Unit_Board : MonoBehaviour
{
    /// <summary>
    /// Parent of the inventory slot objects. Awake reads its first 100 children into unitUIs, so it
    /// needs at least that many, each carrying a unitUI component.
    /// </summary>
    public GameObject invencon;
    /// <summary>
    /// Compared by reference with the object stored by Ullock; when RealBuy finds a match, board
    /// slots 25 to 49 become usable.
    /// </summary>
    public GameObject lock_1;
    /// <summary>
    /// Same role as lock_1 for board slots 50 to 74.
    /// </summary>
    public GameObject lock_2;
    public GameObject unis_borad;
    public GameObject Units_win;
    public GameObject itemUI;
    public GameObject fusion;
    public GameObject Synge;
    /// <summary>
    /// Passed to Unit.buff or Unit.Desbuff whenever a unit lands on or leaves a board slot, chosen
    /// by that slot's wallpowerup_one flag; Wallbuff_two plays the same role for wallpowerup_two.
    /// </summary>
    public Xstate Wallbuff_one;
    public Xstate Wallbuff_two;
    /// <summary>
    /// The four Selectui methods each leave exactly one panel group visible; the unit view is the
    /// only one that needs two objects, unis_borad and Units_win, active together.
    /// </summary>
    public void Selectui_UnitUI()
    {
        unis_borad.SetActive(true);
        Units_win.SetActive(true);
        itemUI.SetActive(false);
        fusion.SetActive(false);
        Synge.SetActive(false);
    }
    public void Selectui_itemUI()
    {
        unis_borad.SetActive(false);
        Units_win.SetActive(false);
        itemUI.SetActive(true);
        fusion.SetActive(false);
        Synge.SetActive(false);
    }
    public void Selectui_fusion()
    {
        unis_borad.SetActive(false);
        Units_win.SetActive(false);
        itemUI.SetActive(false);
        fusion.SetActive(true);
        Synge.SetActive(false);
    }
    public void Selectui_Synge()
    {
        unis_borad.SetActive(false);
        Units_win.SetActive(false);
        itemUI.SetActive(false);
        fusion.SetActive(false);
        Synge.SetActive(true);
    }
    public bool unit=false;
    /// <summary>
    /// Assigned in Awake; a second Unit_Board that wakes while another is registered destroys its
    /// own GameObject instead.
    /// </summary>
    public static Unit_Board Instance { get; set; }
    /// <summary>
    /// Turned on in OnEnable and off in OnDisable, together with the Canvas render mode switch.
    /// </summary>
    public GameObject minicamera;
    public GameObject Store_Go;
    public GameObject Game_Go;
    /// <summary>
    /// Shown instead of the confirmation panel when UnitPlus finds no Jam or Ullock finds fewer
    /// than 3.
    /// </summary>
    public GameObject NomoneyUI;
    /// <summary>
    /// Confirmation panel opened by both UnitPlus and Ullock; RealBuy reads thisunitplus to tell
    /// which of the two opened it.
    /// </summary>
    public GameObject realbuyui;
    /// <summary>
    /// Hidden on every drag release in Update.
    /// </summary>
    public GameObject updown;
    public GameObject FullUnit;
    /// <summary>
    /// Fills the synergy panel for one team when thisteam is true or for one job when it is false;
    /// the other enum argument is ignored. Every localized lookup uses the MyTable table and the
    /// locale at index EscManager.Instance.localcount in AvailableLocales, so that index must lie
    /// inside the locale list.
    /// </summary>
    public void synergyUI(bool thisteam, team team, Job job,Sprite thisIcon)
    {
        #region synergyUI
        {
            
            S_UI.SetActive(true);
            // The title key is the enum member's name from ToString, so each team and Job member
            // needs a MyTable entry under exactly that name.
            S_Name.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", (thisteam == true ? team.ToString() : job.ToString()), LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
            // Reset pass before filling: every portrait slot is hidden and its portrait and name
            // are dimmed to about 31% opacity. The tint on the slot's own Image is left as it was.
            for (int i = 0; i < S_Char.Length; i++)
            {
                S_Char[i].gameObject.SetActive(false);
                S_Char[i].transform.GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 0.3137255f);
                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.3137255f);
            }

            // Both branches follow one pattern: S_State gets the localized group name, a space,
            // the localized 공격력 entry and a literal suffix; then one case per member copies that
            // member's UnitManager list into S_Char and sets S_Ex.
            if (thisteam == true)
            {
                // The "+ 20%" suffix is appended after the lookups, so it reads the same in every
                // locale. For 저승 the label is localized 저승, a space, localized 공격력, then "+ 20%".
                S_State.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", team.ToString(), LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]) + " " + LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "공격력", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]) + "+ 20%";

                // A team member with no case here leaves every slot hidden and S_Ex still holding
                // the text from the previous call.
                switch (team) 
                {
                    case global::team.저승:
                        {
                            // Slot i shows list entry i, so S_Char needs at least as many entries
                            // as the longest team or job list, or S_Char[i] throws an index error.
                            for (int i = 0; i < UnitManager.Instance.The_afterlife.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                // Child 1 of each slot is the portrait Image and child 0 the name
                                // text. The ownership pass at the end of this method relies on the
                                // same child order.
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.The_afterlife[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.The_afterlife[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                // The slot's own Image is tinted by rarity. A rare value without a
                                // case here, such as rare.보스, keeps whatever tint an earlier call
                                // left on that slot.
                                switch (UnitManager.Instance.The_afterlife[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            // The lookup key is the two literals joined with no separator, so the
                            // MyTable entry must equal that joined text exactly. Editing either
                            // half, even by adding a space at the join, changes the key.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "저승유닛의 스킬 범위가 2배 증가됩니다" +
                                                                                        "플레이어가 튕겨낸 유닛스킬의 크기가 8배 증가합니다 (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case global::team.던전:
                        {
                            for (int i = 0; i < UnitManager.Instance.Dungeon.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Dungeon[i].img;
                                // Here the tint is set before the name text, unlike the other
                                // cases; the order has no effect because the two steps write
                                // different components.
                                switch (UnitManager.Instance.Dungeon[i].rare)
                                {
                                    
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Dungeon[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                            }
                            // Same joined-literal key as in the 저승 case. The first half ends with
                            // a period, and the second half follows it directly in the key.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "던전유닛이 생성하는 무기가 주는 피해량이 2배 증가합니다." +
                                                                                        "플레이어가 튕겨낸 유닛스킬의 경로에 무작위 던전유닛의 무기를 생성합니다. (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case global::team.판타지:
                        {

                            // Fantasy list; the fill steps match the 저승 case, with the name
                            // written before the tint.
                            for (int i = 0; i < UnitManager.Instance.Fantasy.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Fantasy[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Fantasy[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Fantasy[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            // The key again joins two sentences with no space after the period; it
                            // must match MyTable character for character.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "판타지 유닛이 스킬을 사용하면 모든 아군 마나를 20% 회복합니다." +
                                                                                        "플레이어가 유닛스킬을 튕겨내면 모든 아군유닛의 마나의 50%만큼 마나의 회복합니다. (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case global::team.이계인:
                        {
                            // The Otherworld list fills slots in its stored order, so the panel
                            // shows units in the order UnitManager keeps them.
                            for (int i = 0; i < UnitManager.Instance.Otherworld.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Otherworld[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Otherworld[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Otherworld[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "모든 아군이 기절한 대상을 공격할때 100% 추가피해를 줍니다." +
                                                                                        "플레이어가 튕겨낸 스킬을 맞으면 적이 2초간 기절합니다. 이미 대상이 기절했다면 이계인의 공격력의 합만큼 피해를 줍니다. (쿨타임 3초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case global::team.연주자:
                        {
                            for (int i = 0; i < UnitManager.Instance.Performer.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Performer[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Performer[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Performer[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "연주가 유닛은 마나를 초당 10만큼 얻습니다. 연주가의 스킬범위내에 있는 유닛도 같은효과를 얻습니다." +
                                                                                        "플레이어가 유닛스킬을 튕겨내면 연주자의 마나를 20% 회복합니다. (쿨타임 3초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case global::team.함정:
                        {
                            for (int i = 0; i < UnitManager.Instance.Trap.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Trap[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Trap[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Trap[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            // The lookup key is the two literals joined directly, so the joined
                            // text is the key and any change to the wording has to be made in
                            // MyTable as well.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "함정들이 플레이어 공격력의 50%를 얻습니다. 함정들은 기절하지 않습니다." +
                                                                                        "플레이어가 유닛스킬을 튕겨내면 튕기는 톱날을 3개 생성합니다. 톱날은 함정의 공격력의 합만큼 피해를 줍니다. (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case global::team.황야:
                        {
                            for (int i = 0; i < UnitManager.Instance.Wilderness.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Wilderness[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Wilderness[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Wilderness[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            // Three literals are joined here, and one join falls inside a sentence
                            // with no space, so the key is that exact unbroken run of text.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "10초마다 플레이어 방향으로 기차를 불러옵니다." +
                                                                                        "기차는 황야 캐릭터들의 공격력 합의 100% 만큼 피해를 입힙니다. 플레이어가 유닛스킬을 튕겨내면 그" +
                                                                                        "방향으로 기차를 불러옵니다. (쿨타임 10초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case global::team.기사:
                        {
                            for (int i = 0; i < UnitManager.Instance.Knight.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Knight[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Knight[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Knight[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            // The first literal ends in a period with no trailing space and the
                            // second begins at once, so the joined key has no space at that point.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "기사가 공격할땐 전방으로 기절할땐 무작위 방향으로 검기를 발사합니다. 검기는 기사의 공격력의 합의 100% 피해를 입힙니다." +
                                                                                        "플레이어가 튕겨낸 스킬이 0.05초마다 두갈래의 검기를 날려 기사의 공격력 합의 100% 추가 피해를 입힙니다. (쿨타임 10초).", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case global::team.이상현상:
                        {
                            for (int i = 0; i < UnitManager.Instance.Anomalous_phenomenon.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Anomalous_phenomenon[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Anomalous_phenomenon[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Anomalous_phenomenon[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            // As with every case, list entries beyond S_Char's length would throw;
                            // the anomaly list is read straight from UnitManager.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "이상현상 유닛들의 크기가 두배로 커집니다." +
                                                                                        "플레이어가 튕겨낸 스킬에 저주를 둘러 주변적을 끌어당깁니다. (쿨타임 2초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                }
            }
            else
            {
                // Job branch: the same S_State format, built from the job name instead of the team
                // name.
                S_State.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", job.ToString(), LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]) + " " + LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "공격력", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]) + "+ 20%";
                // Job members without a case leave all slots hidden, as in the team switch.
                switch (job) 
                {
                    case Job.저주:
                        {
                            for (int i = 0; i < UnitManager.Instance.Curse.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Curse[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Curse[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Curse[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }

                            // The key is three literals joined together; the last part carries
                            // only the cooldown text.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "저주사 근처에 3마리의 저주해골이 회전합니다. 저주해골은 저주사의 공격력의 100% 피해를 줍니다." +
                                                                                        "플레이어가 유닛스킬을 튕겨내면 저주해골이 플레이어에게도 생성됩니다. 저주해골은 저주사의 공격력의 합만큼 피해를 줍니다." +
                                                                                        "(쿨타임 10초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case Job.상인:
                        {
                            for (int i = 0; i < UnitManager.Instance.Merchant.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Merchant[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Merchant[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Merchant[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }

                            // Two-part key, joined directly after the period of the first
                            // sentence.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "상인들의 패시브와 스킬은 2번 발동됩니다." +
                                                                                        "플레이어가 유닛스킬을 튕겨내면 상인유닛의 패시브가 발동됩니다.", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case Job.분쇄자:
                        {
                            for (int i = 0; i < UnitManager.Instance.Crusher.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Crusher[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Crusher[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Crusher[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }

                            // The joined key runs the closing parenthesis of the first half
                            // straight into the second half.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "분쇄자가 체력이 30% 이하인 적을 즉시 처형합니다. (보스는 10%이하)" +
                                                                                        "플레이어가 튕겨낸 유닛스킬의 맞은적이 체력이 30% 이하라면 즉시 처형합니다. (보스는 10%이하)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case Job.정비사:
                        {
                            for (int i = 0; i < UnitManager.Instance.Mechanic.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Mechanic[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Mechanic[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Mechanic[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            // The lookup follows the same pattern: localized S_Ex from the joined
                            // literal, with the Mechanic list filling the slots above.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "정비사가 스킬을 사용하면 주변에 랜치를 휘둘러 적을 기절시킵니다." +
                                                                                        "플레이어가 유닛스킬을 튕겨내면 1초간 그스킬이 유도능력을 가집니다. (쿨타임 2초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case Job.전사:
                        {
                            for (int i = 0; i < UnitManager.Instance.Warrior.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Warrior[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Warrior[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Warrior[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            // The first literal ends with a space and the second does not, so the
                            // joined key has exactly one space after the first part and none
                            // before the third.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "플레이어가 피해를 받으면 즉시 그방향으로 방패마법을 사용해 적을 밀쳐내고 " +
                                                                                        "2초간 기절시킵니다.(보스제외)" +
                                                                                        "플레이어가 유닛스킬을 튕겨내면 그스킬에 맞은 적들을 즉시 밀쳐내고 1초간 기절시킵니다. (쿨타임 2초) (보스제외)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case Job.속도광:
                        {
                            for (int i = 0; i < UnitManager.Instance.Speedster.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Speedster[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Speedster[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Speedster[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            // The Speedster list and key follow the same fill-then-describe steps
                            // as the other job cases.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "플레이어가 공격할때 마다 공격속도가 1%씩 빨라집니다. 최대 200회 중첩됩니다. 매 웨이브가 시작되면 초기화됩니다." +
                                                                                        "플레이어가 유닛스킬을 튕겨내면 스킬의 속도가 2배 증가하고 속도광의 공격력합만큼 추가피해를 줍니다.(쿨타임 3초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;
                    case Job.초월자:
                        {
                            for (int i = 0; i < UnitManager.Instance.Transcendence.Count; i++)
                            {
                                S_Char[i].SetActive(true);
                                S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Transcendence[i].img;
                                S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Transcendence[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                                switch (UnitManager.Instance.Transcendence[i].rare)
                                {
                                    case rare.일반:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#D9D9D9");
                                        break;
                                    case rare.희귀:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#99D8D9");
                                        break;
                                    case rare.전설:
                                        S_Char[i].GetComponent<Image>().color = GameManager.Instance.ColorHex("#FFF4C9");
                                        break;
                                }
                            }
                            // The last job case. Any Job member added later needs its own case, or
                            // the panel shows no portraits for it.
                            S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "초월자유닛들이 전투시작후 10초뒤 초월합니다. 초월된 유닛의 치명타확률과 치명타데미지가 3배 증가합니다." +
                                                                                        "플레이어가 유닛스킬을 튕겨내면 초월자의 힘을 분출해 초월자의 공격력합만큼 피해를 줍니다.(쿨타임 8초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                        }
                        break;

                }
            }

            // Ownership pass: a visible slot turns to opaque white when its displayed name equals
            // the localized name of any unit in GameManager.nowUnits. Matching compares localized
            // text, so one owned unit lights every slot whose unit has the same translated name,
            // and only units listed in nowUnits count.
            for (int i = 0; i < S_Char.Length; i++)
            {
                if (S_Char[i].gameObject.activeSelf == true)
                {
                    foreach (var owned in GameManager.Instance.nowUnits)
                    {
                        if (S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text == LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", owned.name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]))
                        {
                            // Portrait and name both return to full opacity, undoing the dimming
                            // from the reset loop.
                            S_Char[i].transform.GetChild(1).GetComponent<Image>().color = Color.white;
                            S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
                        }

                    }
                }
            }

            // The icon comes straight from the caller; it isn't derived from team or job.
            Icon.sprite = thisIcon;
        }
        #endregion synergyUI
    }
    /// <summary>
    /// Board capacity, shown on the right of UnitCount_text. It starts at 15; RealBuy adds 1 per
    /// UnitPlus purchase and 3 per section unlock.
    /// </summary>
    public int UnitCount_Max = 15;
    public GameObject unitboard;
    /// <summary>
    /// Info overlay hidden together with Exui's parent after placing, unequipping, selling and
    /// during drags.
    /// </summary>
    public GameObject disui;
    /// <summary>
    /// dark and batch are switched on by eqbtn when placement mode begins; this class never
    /// switches them off.
    /// </summary>
    public GameObject dark;
    public GameObject batch;
    /// <summary>
    /// Written here only by EQStart (true) and selectcancel (false); nothing in this class reads
    /// it.
    /// </summary>
    public bool Eqstart = false;
    /// <summary>
    /// The Unitstate chosen for placement. EQStart stores select_unitUI's own object, not a
    /// DeepCopy.
    /// </summary>
    public Unitstate selectunit = null;
    /// <summary>
    /// Its children supply board positions: Awake gives board slot i the world position of child i,
    /// so it needs at least as many children as equnitUIs has entries.
    /// </summary>
    public GameObject ingame_pos;
    public TextMeshProUGUI UnitCount_text;
    /// <summary>
    /// Units on the board. UnEQ lowers it by one, Sell does so only when the sold prefab is active,
    /// and AllSell and AllUEQ set it to 0; nothing in this class raises it.
    /// </summary>
    public int UnitCount;
    /// <summary>
    /// Of the four tab highlight objects, only selectbtn_U stays visible; TuBtn and Btn below
    /// choose other combinations.
    /// </summary>
    public void buybtn()
    {
        selectbtn_S.SetActive(false);
        selectbtn_U.SetActive(true);
        selectbtn_I.SetActive(false);
        selectbtn_G.SetActive(false);
    }
    /// <summary>
    /// Reorders the inventory slot objects on screen only. The unitUIs list keeps its Awake order,
    /// so Setting still fills slots by list index, which can differ from the first empty slot on
    /// screen.
    /// </summary>
    public void invenarray()
    {


        // rare compares by its underlying enum value, highest first; within equal rarity, names
        // sort ascending and then Lv descending. So two same-rarity units named A at Lv 1 and Lv 3
        // come out as A Lv 3, then A Lv 1.
        List<unitUI> sortedUnits = unitUIs.Where(ui => ui.thisUnit != null) // null 체크
    .OrderByDescending(ui => ui.thisUnit.rare)   // rare 기준 내림차순
    .ThenBy(ui => ui.thisUnit.name)              // 이름 기준 오름차순
    .ThenByDescending(ui => ui.thisUnit.Lv)      // lv 기준 내림차순
    .ToList();
        // Empty slots hold a Unitstate whose name is string.Empty rather than null, so they also
        // pass the first filter and appear twice in sortedUI. Their second SetSiblingIndex call,
        // with a higher index, is the one that moves them toward the end.
        List<unitUI> emptySlots =  unitUIs.Where(ui => ui.thisUnit.name ==string.Empty).ToList();

        List<unitUI> sortedUI = new List<unitUI>();
        sortedUI.AddRange(sortedUnits);
        sortedUI.AddRange(emptySlots);
        // Each call moves one slot object under its parent, and done in sequence they leave the
        // children in sortedUI order.
        for (int i = 0; i < sortedUI.Count; i++)
        {
            sortedUI[i].transform.SetSiblingIndex(i);
        }


        // The layout is rebuilt now instead of at the end of the frame, so slot positions are
        // current straight after sorting. This needs unitUIs[0] to exist.
        LayoutRebuilder.ForceRebuildLayoutImmediate(unitUIs[0].transform.parent.GetComponent<RectTransform>());

    }
    /// <summary>
    /// Runs each time the board opens. It picks lunaui or solui from charcount, shows one of
    /// Game_Go and Store_Go outside the tutorial, switches the root Canvas to overlay with the mini
    /// camera on, sets board slot heights and re-sorts the inventory.
    /// </summary>
    private void OnEnable()
    {
        // Only turns a panel on; neither lunaui nor solui is turned off here, so one shown earlier
        // stays shown.
        if(charmanager.Instance.charcount == 0)
        {
            lunaui.SetActive(true);
        }
        else
        {
            solui.SetActive(true);
        }
        // Game_Go and Store_Go mirror whether the storemanager object is active, so exactly one of
        // them shows; during the tutorial both keep their earlier state.
        if( EscManager.Instance.nowTuto == false )
        {
            Game_Go.SetActive(!storemanager.Instance.gameObject.activeSelf);
            Store_Go.SetActive(storemanager.Instance.gameObject.activeSelf);
           
        }
       
        minicamera.SetActive(true);
        // Overlay mode while the board is open; OnDisable puts the root Canvas back to
        // ScreenSpaceCamera.
        transform.root.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        // Sets deltaY in rows of five board slots: slot j+i gets 350 + (i/5)*110. Slot 12 lies in
        // the row starting at i = 10, so (int)(10*0.2f) = 2 and deltaY = 350 + 220 = 570. Slots 0
        // to 4 get 350, slots 75 to 79 get 2000, and slots past index 79 are not touched.
        for (int i = 0; i < 80; i += 5)
        {
            for (int j = 0; j < 5; j++)
            {
                int v = 350 + ((int)((i * 0.2f))) * 110;
                // Skips indexes past the end when equnitUIs holds fewer than 80 slots.
                if (equnitUIs.Count > j + i)
                {
                    equnitUIs[j+i].deltaY = v;
                }

            }

        }

        // Re-sorts the inventory on every opening, so changes made while the board was closed show
        // in order.
        invenarray();
    }
    /// <summary>
    /// sellgold and sellgoldtwo always receive the same text from priceset.
    /// </summary>
    public TMPro.TextMeshProUGUI sellgold;
    public TMPro.TextMeshProUGUI sellgoldtwo;
    /// <summary>
    /// Shows the sale price of select_unitUI's unit: 일반 300, 희귀 1500, 전설 3000, 보스 10000, and 0 for
    /// any other rare value. Sell uses its own copy of this table, so a price change has to be made
    /// in both places.
    /// </summary>
    public void priceset()
    {
        float gold = 0;
        switch (select_unitUI.thisUnit.rare)
        {
            case rare.일반:
                gold = 300;
                break;
            case rare.희귀:
                gold = 1500;
                break;
            case rare.전설:
                gold = 3000;
                break;
            case rare.보스:
                gold = 10000;
                break;
        }
        // While GameManager.twosa is set, the shown price is 5000 whatever the rarity. priceset
        // leaves the flag set; Sell is what clears it.
        if (GameManager.Instance.twosa) gold = 5000;
        
        // The text is the localized 판매 entry followed directly by the number and "G", so a 희귀 unit
        // shows the localized word, then 1500G, with no space between.
        sellgold.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "판매", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]) +gold.ToString()+ "G";
        sellgoldtwo.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "판매", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]) + gold.ToString() + "G";
    }
    private void OnDisable()
    {
        minicamera.SetActive(false);
        transform.root.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
    }
    /// <summary>
    /// Registers the singleton, then wires the slots. Board slot i gets child i of ingame_pos as
    /// its spawn position, and inventory slots 0 to 99 are read from invencon's children.
    /// </summary>
    private void Awake()
    {
        // Destroy takes effect at the end of the frame, so the return keeps this duplicate from
        // overwriting Instance or the slot lists in the meantime.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;


        for (int i = 0; i < equnitUIs.Count; i++)
        {
            equnitUIs[i].spawnpos = ingame_pos.transform.GetChild(i).position;
        }

        for (int i = 0; i < 100; i++)
        {

            // Assigning through the indexer replaces entries but never adds them, so unitUIs must
            // already hold at least 100 entries or this throws ArgumentOutOfRangeException.
            unitUIs[i] = invencon.transform.GetChild(i).GetComponent<unitUI>();

        }
    }
    /// <summary>
    /// Records which purchase opened realbuyui: true for a one-slot capacity buy from UnitPlus,
    /// false for a section unlock from Ullock.
    /// </summary>
    bool thisunitplus = false;
    /// <summary>
    /// Needs at least 1 Jam. Nothing is spent here; JamSet runs in RealBuy after the player
    /// confirms.
    /// </summary>
    public void UnitPlus()
    {
        if (GameManager.Instance.Jam > 0)
        {
            thisunitplus = true;
            realbuyui.SetActive(true);
        }
        else NomoneyUI.SetActive(true);
    }
    /// <summary>
    /// The object selected in the EventSystem when Ullock ran; RealBuy hides it and compares it
    /// with lock_1 and lock_2.
    /// </summary>
    GameObject clickunlockui;
    /// <summary>
    /// Requires 3 Jam, the amount RealBuy charges for an unlock. The object stored is whatever the
    /// EventSystem has selected at this moment.
    /// </summary>
    public void Ullock()
    {
        if (GameManager.Instance.Jam >= 3)
        {

            clickunlockui = EventSystem.current.currentSelectedGameObject;
            thisunitplus = false;
            realbuyui.SetActive(true);
        }
        else NomoneyUI.SetActive(true);
    }
    /// <summary>
    /// Completes whichever purchase opened the confirmation panel. Jam is not checked again here;
    /// the check happened when the panel opened.
    /// </summary>
    public void RealBuy()
    {

        if (thisunitplus)
        {
            // One more slot of capacity for 1 Jam, so 15 becomes 16.
            UnitCount_Max++;
            GameManager.Instance.JamSet(-1);
        }
        else
        {
            // The stored object is hidden first. The Jam charge and +3 capacity below apply
            // whichever object was stored, even when it matches neither lock.
            clickunlockui.gameObject.SetActive(false);
            if (clickunlockui == lock_1)
            {
                // Slots 25 to 49 become clickable, and each one with an AnyKeyThisSelect component
                // gets selectthis called on it in turn.
                for (int i = 25; i < 50; i++)
                {
                    equnitUIs[i].GetComponent<Button>().interactable = true;
                    if (equnitUIs[i].GetComponent<AnyKeyThisSelect>() != null)
                    {
                        equnitUIs[i].GetComponent<AnyKeyThisSelect>().selectthis();

                    }
                }
            }
            if (clickunlockui == lock_2)
            {
                // Same for slots 50 to 74; this path needs equnitUIs to hold at least 75 entries.
                for (int i = 50; i < 75; i++)
                {
                    equnitUIs[i].GetComponent<Button>().interactable = true;
                    if (equnitUIs[i].GetComponent<AnyKeyThisSelect>() != null)
                    {
                        equnitUIs[i].GetComponent<AnyKeyThisSelect>().selectthis();

                    }
                }
            }
            GameManager.Instance.JamSet(-3);
            // An unlock opens 25 slots but raises capacity by 3, so 15 becomes 18.
            UnitCount_Max = UnitCount_Max + 3;

        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }
    /// <summary>
    /// Enters placement mode for select_unitUI: hides the info panels, shows dark and batch, and
    /// re-sorts. Both branches of the capacity test run the same steps, so the result doesn't
    /// depend on UnitCount against UnitCount_Max.
    /// </summary>
    public void eqbtn()
    {
        if (UnitCount_Max > UnitCount)
        {
            EQStart();
            Exui.transform.parent.gameObject.SetActive(false);
            disui.SetActive(false);
            dark.gameObject.SetActive(true);
            batch.gameObject.SetActive(true);



        }
        else
        {
            EQStart();
            Exui.transform.parent.gameObject.SetActive(false);
            disui.SetActive(false);
            dark.gameObject.SetActive(true);
            batch.gameObject.SetActive(true);

        }
        invenarray();
    }
    /// <summary>
    /// Starts placement mode. selectunit gets the same Unitstate object held by select_unitUI, so
    /// later changes through either reference are shared.
    /// </summary>
    public void EQStart()
    {
        selectunit = select_unitUI.thisUnit;
        Eqstart = true;
        foreach (var slot in equnitUIs)
        {


            // ColorBlock is a struct, so the copy is edited and then written back to the Button;
            // changing the copy without that assignment would leave the button unchanged.
            UnityEngine.UI.ColorBlock colorBlock = slot.GetComponent<Button>().colors;
            colorBlock.highlightedColor = new UnityEngine.Color(1, 1, 1, 1); // 완전히 불투명한 흰색
            slot.GetComponent<Button>().colors = colorBlock;
        }
        // When called from eqbtn, invenarray runs here and again right after this returns.
        invenarray();
    }
    /// <summary>
    /// Leaves placement mode. AllSell and AllUEQ call it after they empty the board.
    /// </summary>
    public void selectcancel()
    {
        selectunit = null;
        Eqstart = false;
    }
    /// <summary>
    /// Moves select_unitUI, a board slot, back to the inventory. Its prefab is hidden rather than
    /// destroyed and goes with the unit into the inventory slot.
    /// </summary>
    public void UnEQ()
    {
        // With every inventory slot taken the unit stays on the board, where it isn't lost.
        if (unitUIs.Find(obj => obj.thisUnit.name == string.Empty) == null)
            return;
        // The prefab's Unit leaves nowunits_Pre and the data leaves nowUnits before SynergyCheck
        // runs at the end, so the recount no longer includes this unit.
        GameManager.Instance.nowunits_Pre.Remove(select_unitUI.unit_pre.GetComponent<Unit>());
        if (select_unitUI.thisUnit != null)
        {
            GameManager.Instance.nowUnits.Remove(select_unitUI.thisUnit);
        }
        // Setting must run before UIReset and before unit_pre is cleared. With ueq true it copies
        // select_unitUI.unit_pre into the new inventory slot, and passing C_unitUI reuses the
        // existing fusion counterpart, now linked back to the inventory slot instead of this board
        // slot.
        Setting(select_unitUI.thisUnit, true, select_unitUI.C_unitUI);
        // Wall buffs come off while the prefab is still reachable through select_unitUI; after the
        // UIReset and null below, no reference would be left to remove them through.
        if (select_unitUI.wallpowerup_one)
        {
            select_unitUI.unit_pre.GetComponent<Unit>().Desbuff(null, Wallbuff_one);
        }
        if (select_unitUI.wallpowerup_two)
        {
            select_unitUI.unit_pre.GetComponent<Unit>().Desbuff(null, Wallbuff_two);

        }
        select_unitUI.UIReset();
        select_unitUI.unit_pre.SetActive(false);
        select_unitUI.unit_pre = null;

        // One fewer unit on the board; the board count text picks this up on the next Update.
        UnitCount--;
        GameManager.Instance.SynergyCheck();
        Exui.transform.parent.gameObject.SetActive(false);
        disui.SetActive(false);
        invenarray();
    }
    /// <summary>
    /// Removes select_unitUI's unit for good. It drops the unit from both GameManager lists, pays
    /// gold unless zero is true, resets the slot and its fusion counterpart, and destroys the
    /// prefab; the steps run the same for board and inventory slots.
    /// </summary>
    public void Sell(bool zero = false)
    {
        // A slot with no prefab skips the list removal and the count change.
        if (select_unitUI.unit_pre != null)
        {
            GameManager.Instance.nowunits_Pre.Remove(select_unitUI.unit_pre.GetComponent<Unit>());
            // Only an active prefab means the unit is on the board. UnEQ and AllUEQ hide the
            // prefabs they send to the inventory, so selling one of those leaves UnitCount alone.
            if (select_unitUI.unit_pre.gameObject.activeSelf == true)
            {
                UnitCount--;
            }
        }

        if (select_unitUI.thisUnit != null)
        {
            GameManager.Instance.nowUnits.Remove(select_unitUI.thisUnit);
        }

        // Same price table as priceset; keep both in step.
        float gold = 0;
        switch (select_unitUI.thisUnit.rare)
        {
            case rare.일반:
                gold = 300;
                break;
            case rare.희귀:
                gold = 1500;
                break;
            case rare.전설:
                gold = 3000;
                break;
            case rare.보스:
                gold = 10000;
                break;
        }
        // twosa turns this one sale into a flat 5000 and is then cleared, so only the first sale
        // after it is set gets the override.
        if (GameManager.Instance.twosa)
        {
            gold = 5000;
            GameManager.Instance.twosa = false;
        }
        // With zero true nothing is paid, but every removal step below still runs.
        if (!zero)
        {
            GameManager.Instance.Goldset(gold);
        }

        // Both ends of the C_unitUI link are reset, so the fusion side no longer shows the sold
        // unit.
        select_unitUI.C_unitUI.UIReset();
        select_unitUI.UIReset();
        // Unlike UnEQ, the prefab is destroyed rather than hidden, and the reference is dropped
        // right after.
        Destroy(select_unitUI.unit_pre);
        select_unitUI.unit_pre = null;
        GameManager.Instance.SynergyCheck();
        Exui.transform.parent.gameObject.SetActive(false);
        disui.SetActive(false);
        invenarray();
    }
    /// <summary>
    /// Empties every inventory and board slot without paying any gold. Both lists are cleared
    /// first, then each slot whose unit name is not empty is reset together with its fusion
    /// counterpart, and its prefab is destroyed.
    /// </summary>
    public void AllSell()
    {
        // Clearing both lists up front stands in for the per-unit Remove calls that Sell makes.
        GameManager.Instance.nowunits_Pre.Clear();
        GameManager.Instance.nowUnits.Clear();
        for (int i = 0; i < unitUIs.Count; i++)
        {
            if (unitUIs[i].thisUnit.name != string.Empty)
            {
                unitUIs[i].C_unitUI.UIReset();
                unitUIs[i].UIReset();
                Destroy(unitUIs[i].unit_pre);
                unitUIs[i].unit_pre = null;
            }
        }

        // Board slots get the same treatment as inventory slots; wall buffs need no removal
        // because their prefabs are destroyed.
        for (int i = 0; i < equnitUIs.Count; i++)
        {
            if (equnitUIs[i].thisUnit.name != string.Empty)
            {
                equnitUIs[i].C_unitUI.UIReset();
                equnitUIs[i].UIReset();

                Destroy(equnitUIs[i].unit_pre);
                equnitUIs[i].unit_pre = null;

            }
        }

        // The board count goes straight to 0 since no unit remains anywhere.
        UnitCount = 0;
        selectcancel();
        GameManager.Instance.SynergyCheck();
    }
    /// <summary>
    /// Sends every board unit back to the inventory the way UnEQ does for one. Both GameManager
    /// lists are cleared up front and UnitCount is set to 0 at the end, and each unit goes into the
    /// first empty inventory slot that Setting finds.
    /// </summary>
    public void AllUEQ()
    {
        {
            // nowUnits and nowunits_Pre track only what stands on the board, and after this loop
            // nothing does, so both are emptied at once.
            GameManager.Instance.nowunits_Pre.Clear();
            GameManager.Instance.nowUnits.Clear();
            for (int i = 0; i < equnitUIs.Count; i++)
            {
                if (equnitUIs[i].thisUnit.name != string.Empty)
                {
                    // Wall buffs are removed while unit_pre still refers to the prefab, before the
                    // reset below clears it.
                    if (equnitUIs[i].wallpowerup_one)
                    {
                        equnitUIs[i].unit_pre.GetComponent<Unit>().Desbuff(null, Wallbuff_one);
                    }
                    if (equnitUIs[i].wallpowerup_two)
                    {
                        equnitUIs[i].unit_pre.GetComponent<Unit>().Desbuff(null, Wallbuff_two);

                    }
                    // Setting with ueq true copies select_unitUI.unit_pre, so this slot is selected
                    // first and its inventory slot keeps this unit's own prefab.
                    select_unitUI = equnitUIs[i];
                    Setting(equnitUIs[i].thisUnit, true, equnitUIs[i].C_unitUI);
                    // The slot is reset and its prefab hidden and dropped only after Setting has
                    // handed that prefab to the inventory slot.
                    equnitUIs[i].UIReset();
                    equnitUIs[i].unit_pre.SetActive(false);
                    equnitUIs[i].unit_pre = null;
                    if (equnitUIs[i].unit_pre != null)
                    {
                        equnitUIs[i].unit_pre.SetActive(false);
                    }
                }
            }

            // Everything has left the board, so the count is set to 0 rather than lowered per
            // unit.
            UnitCount = 0;
            selectcancel();
            // After the loop, select_unitUI still points at the last board slot handled, and
            // Setting has copied that slot into fusionManager.select_unitUI as well.
            GameManager.Instance.SynergyCheck();
        }
    }
    /// <summary>
    /// Puts a copy of unit in the first inventory slot, by unitUIs list order, whose unit name is
    /// empty, and returns that slot; returns null and changes nothing when no slot is empty. The
    /// slot always gets its own DeepCopy, so later changes to the caller's Unitstate don't reach
    /// it.
    /// </summary>
    public unitUI Setting(Unitstate unit, bool ueq = false, unitUI C_unitui = null)
    {

        for (int i = 0; i < unitUIs.Count; i++)
        {
            if (unitUIs[i].thisUnit.name == string.Empty)
            {
                unitUIs[i].thisUnit = unit.DeepCopy();
                unitUIs[i].icon.sprite = unit.img;
                unitUIs[i].icon.enabled = true;
                unitUIs[i].starSet();
                // With ueq true the slot takes select_unitUI's prefab, so the caller must point
                // select_unitUI at the board slot being emptied first; with ueq false, this method
                // sets no prefab.
                if (ueq == true)
                {
                    unitUIs[i].unit_pre = select_unitUI.unit_pre;
                }
                // With a counterpart given, it is reused and linked both ways. Without one,
                // fusionManager.Setting builds one from a second DeepCopy, so the two sides hold
                // separate Unitstate objects.
                if (C_unitui != null)
                {
                    unitUIs[i].C_unitUI = C_unitui;
                    unitUIs[i].C_unitUI.C_unitUI = unitUIs[i];
                }
                else
                {
                    unitUIs[i].C_unitUI = fusionManager.Instance.Setting(unit.DeepCopy(), unitUIs[i], ueq);
                    unitUIs[i].C_unitUI.C_unitUI = unitUIs[i];
                }

                // Stars are refreshed on the counterpart only after the link is in place.
                unitUIs[i].C_unitUI.starSet();
                // fusionManager.select_unitUI is overwritten on every successful call, whatever
                // the caller is doing.
                fusionManager.Instance.select_unitUI = select_unitUI;
                return unitUIs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Inventory slots, filled by Awake from invencon; a slot counts as empty when its
    /// thisUnit.name is string.Empty.
    /// </summary>
    public List<unitUI> unitUIs = new List<unitUI>();
    /// <summary>
    /// Board slots. Index i places its unit at child i of ingame_pos, and indexes 25 to 49 and 50
    /// to 74 are the two lockable sections.
    /// </summary>
    public List<unitUI> equnitUIs = new List<unitUI>();
    public GameObject test;

    /// <summary>
    /// Info panel. Its parent object is hidden after selling, unequipping and placing, and on every
    /// frame of a drag.
    /// </summary>
    public exui Exui;
    /// <summary>
    /// The slot where the current drag began; Update sets it back to null on release.
    /// </summary>
    public unitUI dragUI;

    /// <summary>
    /// While true, Update moves dragimg with the mouse and resolves the drop on the frame the left
    /// button comes up.
    /// </summary>
    public bool dragStart;
    public Image dragimg;

    public Canvas canvas;
    public UnityEngine.EventSystems.EventSystem eventSystem;
    /// <summary>
    /// Used on release to collect the UI elements under the mouse.
    /// </summary>
    public UnityEngine.UI.GraphicRaycaster graphicRaycaster;

    /// <summary>
    /// Its vertical scrolling is switched back on by every drag release.
    /// </summary>
    public ScrollRect scroll;
    /// <summary>
    /// The slot the picking UI marked; Sell, UnEQ, priceset, EQStart and Setting with ueq read it.
    /// </summary>
    public unitUI select_unitUI;

    // Update is called once per frame
    void Update()
    {
        // During a drag, each frame hides the info panels and pins dragimg to the mouse position;
        // the drop is resolved on the frame the left button is released.
        if (dragStart)
        {
            Exui.transform.parent.gameObject.SetActive(false);
            disui.SetActive(false);
            Vector2 mousePos = Input.mousePosition;
            dragimg.rectTransform.position = mousePos;
        
            if (Input.GetMouseButtonUp(0))
            {
                PointerEventData pointerEventData = new PointerEventData(eventSystem);
                pointerEventData.position = Input.mousePosition;
                List<RaycastResult> results = new List<RaycastResult>();
                // Every UI element under the pointer is collected, not just the top one, so the
                // Lock check below can see a lock covering a slot.
                graphicRaycaster.Raycast(pointerEventData, results);
                unitUI targetUI = null;
                // targetUI becomes the first hit, in the raycaster's result order, that carries a
                // unitUI.
                foreach (RaycastResult result in results)
                {
                    targetUI = result.gameObject.GetComponent<unitUI>();
                    if (targetUI != null)
                    {
                        break;
                    }
                }
                // Any hit named exactly "Lock" cancels the drop, so slots in a locked section
                // can't receive units even when they were hit.
                foreach (RaycastResult result in results)
                {
                    if (result.gameObject.name == "Lock")
                    {
                        targetUI = null;
                        break;
                    }
                }
                // A drop counts only on a board slot (thisboard_IN) other than the drag source;
                // any other release just ends the drag.
                if (targetUI != null && targetUI.thisboard_IN && targetUI.gameObject != dragUI.gameObject)
                {
                    // Empty target: the unit moves, taking its prefab, fusion link and stars with
                    // it, and the source slot is reset.
                    if (targetUI.thisUnit.name == string.Empty)
                    {

                        // The target gets a fresh DeepCopy, so the entry in nowUnits is swapped
                        // for that new object below.
                        targetUI.thisUnit = dragUI.thisUnit.DeepCopy();
                        targetUI.icon.enabled = true;
                        targetUI.icon.sprite = targetUI.thisUnit.img;
                        targetUI.unit_pre = dragUI.unit_pre;
                        targetUI.unit_pre.SetActive(true);
                        // The prefab moves to the target's spawn position, savepos is set to the
                        // same point and it faces 45° around Y; a rider component, if present,
                        // gets the new spawn point too.
                        targetUI.unit_pre.transform.position = targetUI.spawnpos;
                        targetUI.unit_pre.GetComponent<Unit>().savepos = targetUI.spawnpos;
                        targetUI.unit_pre.transform.rotation = Quaternion.Euler(0, 45, 0);
                        targetUI.C_unitUI = dragUI.C_unitUI;
                        targetUI.C_unitUI.C_unitUI = targetUI;
                        targetUI.starSet();
                        targetUI.C_unitUI.starSet();
                        if (targetUI.unit_pre.GetComponent<rider>() != null)
                        {
                            targetUI.unit_pre.GetComponent<rider>().spawnpos = targetUI.spawnpos;
                        }
                        // Wall buffs follow the slot, not the unit: the target's flags decide
                        // between buff and Desbuff, so a unit leaving a wall slot for a plain one
                        // loses the buff here.
                        if (targetUI.wallpowerup_one)
                        {
                            targetUI.unit_pre.GetComponent<Unit>().buff(null,Wallbuff_one);
                        }
                        else
                        {
                            targetUI.unit_pre.GetComponent<Unit>().Desbuff(null,Wallbuff_one);
                        }
                        if (targetUI.wallpowerup_two)
                        {
                            targetUI.unit_pre.GetComponent<Unit>().buff(null,Wallbuff_two);
                        }
                        else
                        {
                            targetUI.unit_pre.GetComponent<Unit>().Desbuff(null,Wallbuff_two);

                        }
                        // nowUnits swaps the old object for the new copy; a move changes no
                        // counts.
                        GameManager.Instance.nowUnits.Remove(dragUI.thisUnit);
                        GameManager.Instance.nowUnits.Add(targetUI.thisUnit);
                        dragUI.UIReset();
                        // The UI feedbacks are aimed at the target slot before they play.
                        GameManager.Instance.uieff_one.AnimateScaleTarget = targetUI.transform;
                        GameManager.Instance.uieff_two.BoundImage = targetUI.GetComponent<Image>();
                        GameManager.Instance.uieff.PlayFeedbacks();
                        GameManager.Instance.uitwo.PlayFeedbacks();
                    }
                    else
                    {



                        // Occupied target: the slots swap everything. Both units leave nowUnits
                        // now, and their fresh copies are added back after the swap.
                        GameManager.Instance.nowUnits.Remove(dragUI.thisUnit);
                        GameManager.Instance.nowUnits.Remove(targetUI.thisUnit);

                        // The target's link, unit and prefab are cached first because the target's
                        // fields are overwritten before the drag slot receives them.
                        var targetLink = targetUI.C_unitUI;
                        var targetUnit = targetUI.thisUnit.DeepCopy();
                        var targetPrefab = targetUI.unit_pre;

                        targetUI.thisUnit = dragUI.thisUnit.DeepCopy();
                        targetUI.icon.enabled = true;
                        targetUI.icon.sprite = targetUI.thisUnit.img;
                        targetUI.unit_pre = dragUI.unit_pre;
                        targetUI.unit_pre.SetActive(true);
                        targetUI.unit_pre.transform.position = targetUI.spawnpos;
                        targetUI.unit_pre.GetComponent<Unit>().savepos = targetUI.spawnpos;
                        targetUI.unit_pre.transform.rotation = Quaternion.Euler(0, 45, 0);
                        targetUI.C_unitUI = dragUI.C_unitUI;
                        targetUI.C_unitUI.C_unitUI = targetUI;
                        targetUI.starSet();
                        targetUI.C_unitUI.starSet();
                        if (targetUI.unit_pre.GetComponent<rider>() != null)
                        {
                            targetUI.unit_pre.GetComponent<rider>().spawnpos = targetUI.spawnpos;
                        }
                        if (targetUI.wallpowerup_one)
                        {
                            targetUI.unit_pre.GetComponent<Unit>().buff(null,Wallbuff_one);
                        }
                        else
                        {
                            targetUI.unit_pre.GetComponent<Unit>().Desbuff(null,Wallbuff_one);
                        }
                        if (targetUI.wallpowerup_two)
                        {
                            targetUI.unit_pre.GetComponent<Unit>().buff(null,Wallbuff_two);
                        }
                        else
                        {
                            targetUI.unit_pre.GetComponent<Unit>().Desbuff(null,Wallbuff_two);

                        }

                        // The drag slot takes the cached target data with the same placement and
                        // wall buff steps, so each unit ends at the other's spawn position with
                        // that slot's buffs.
                        dragUI.thisUnit = targetUnit.DeepCopy();
                        dragUI.icon.enabled = true;
                        dragUI.icon.sprite = targetUnit.img;
                        dragUI.unit_pre = targetPrefab;
                        dragUI.unit_pre.SetActive(true);
                        dragUI.unit_pre.transform.position = dragUI.spawnpos;
                        dragUI.unit_pre.GetComponent<Unit>().savepos = dragUI.spawnpos;
                        dragUI.unit_pre.transform.rotation = Quaternion.Euler(0, 45, 0);
                        dragUI.C_unitUI = targetLink;
                        dragUI.C_unitUI.C_unitUI = dragUI;
                        dragUI.starSet();
                        dragUI.C_unitUI.starSet();
                        if (dragUI.unit_pre.GetComponent<rider>() != null)
                        {
                            dragUI.unit_pre.GetComponent<rider>().spawnpos = dragUI.spawnpos;
                        }
                        if (dragUI.wallpowerup_one)
                        {
                            dragUI.unit_pre.GetComponent<Unit>().buff(null,Wallbuff_one);
                        }
                        else
                        {
                            dragUI.unit_pre.GetComponent<Unit>().Desbuff(null,Wallbuff_one);
                        }
                        if (dragUI.wallpowerup_two)
                        {
                            dragUI.unit_pre.GetComponent<Unit>().buff(null,Wallbuff_two);
                        }
                        else
                        {
                            dragUI.unit_pre.GetComponent<Unit>().Desbuff(null,Wallbuff_two);

                        }

                        // Two removed, two added: the size of nowUnits is unchanged by a swap.
                        GameManager.Instance.nowUnits.Add(dragUI.thisUnit);
                        GameManager.Instance.nowUnits.Add(targetUI.thisUnit);

                    }
                }
                // These reset steps run on every release, whether or not a valid slot was hit.
                updown.SetActive(false);
                scroll.vertical = true;
                dragStart = false;
                dragimg.gameObject.SetActive(false);
                dragUI = null;
                // The sound plays on every release too, including cancelled drops.
                SoundManager.Instance.GetComponent<AudioSource>().Play();




            }
        }

        // Refreshed every frame, drag or not, as "UnitCount / UnitCount_Max", for example "4 /
        // 15".
        UnitCount_text.text = UnitCount.ToString() + " / "  + UnitCount_Max.ToString();

    }
    public GameObject selectbtn_S;
    public GameObject selectbtn_U;
    public GameObject selectbtn_I;
    public GameObject selectbtn_G;
    /// <summary>
    /// Leaves only selectbtn_G visible.
    /// </summary>
    public void TuBtn()
    {
        selectbtn_S.SetActive(false);
        selectbtn_U.SetActive(false);
        selectbtn_I.SetActive(false);
        selectbtn_G.SetActive(true);
    }
    /// <summary>
    /// Hides all four highlights, then shows the third child (index 2) of the object the
    /// EventSystem has selected, when that object has more than two children.
    /// currentSelectedGameObject must not be null when this runs.
    /// </summary>
    public void Btn()
    {
        selectbtn_S.SetActive(false);
        selectbtn_U.SetActive(false);
        selectbtn_I.SetActive(false);
        selectbtn_G.SetActive(false);
        if (EventSystem.current.currentSelectedGameObject.transform.childCount > 2)
        {
            EventSystem.current.currentSelectedGameObject.transform.GetChild(2).gameObject.SetActive(true);
        }
        
    }

    public TextMeshProUGUI S_Name;
    public TextMeshProUGUI S_Ex;
    public TextMeshProUGUI S_State;
    public Image Icon;
    /// <summary>
    /// Portrait slots for synergyUI. Each needs child 0 with a TextMeshProUGUI name, child 1 with
    /// an Image portrait, and an Image on itself for the rarity tint.
    /// </summary>
    public GameObject[] S_Char;
    /// <summary>
    /// Root of the synergy panel; synergyUI activates it, but nothing in this class hides it.
    /// </summary>
    public GameObject S_UI;

    public GameObject chageui;
    /// <summary>
    /// OnEnable shows lunaui when charmanager's charcount is 0, and solui otherwise.
    /// </summary>
    public GameObject lunaui;
    public GameObject solui;
}
