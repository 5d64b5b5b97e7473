/*
 * Shows an info panel for one synergy group, which is either a team or a job, listing the group's
 * units, its bonus line and its description text. The panel S_UI opens when the pointer enters a
 * store or inventory entry, when EventSystem focus lands on the entry, or when the entry's button
 * is clicked. Each fill first hides and dims every unit slot. It then shows one slot per unit in
 * the matching UnitManager list, tinted by rarity, and brightens the slots whose units appear in
 * GameManager.Instance.nowUnits. Start caches the icon that each fill copies into the panel, so it
 * should run before the first fill. Pointer exit (store or inventory only), deselection and
 * disabling hide the panel again.
 */
using Febucci.TextAnimatorForTMP;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using Febucci.TextAnimatorForTMP.Internal;

/// <summary>
/// Each instance represents one team or one job, chosen by thisteam. The four bool flags decide
/// which input events open and close the panel. select() and OnSelect fill the panel with the same
/// steps, so a change to one has to be made in both.
/// </summary>
public class synergyUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,ISelectHandler, IDeselectHandler
{
    /// <summary>
    /// Panel label that shows the localized team or job name, looked up with the enum member's
    /// ToString() as the key.
    /// </summary>
    public TextMeshProUGUI S_Name;
    /// <summary>
    /// Panel description text. It is only written inside a matched team or job case, so a value
    /// with no case keeps the text from the previous fill.
    /// </summary>
    public TextMeshProUGUI S_Ex;
    /// <summary>
    /// Panel bonus line. It joins the localized group name, a space, the localized attack key and
    /// the literal suffix "+ 20%".
    /// </summary>
    public TextMeshProUGUI S_State;
    /// <summary>
    /// Panel image that gets thisIcon on every fill. Unlike backicon, it is dereferenced without a
    /// null check, so it must be assigned.
    /// </summary>
    public Image Icon;

    /// <summary>
    /// Optional second image for the icon. It is only set when assigned.
    /// </summary>
    public Image backicon;
    /// <summary>
    /// Entry icon read from the child hierarchy in Start. The fill methods copy it into Icon and
    /// backicon.
    /// </summary>
    public Sprite thisIcon;
    /// <summary>
    /// Unit slots in the panel. Each slot needs an Image on its root for the rarity tint, a
    /// TextMeshProUGUI on child 0 for the name, and an Image on child 1 for the unit sprite. The
    /// array must be at least as long as the longest group list shown.
    /// </summary>
    public GameObject[] S_Char;
    /// <summary>
    /// Root of the info panel that the fill methods turn on and the exit, deselect and disable
    /// paths turn off.
    /// </summary>
    public GameObject S_UI;
    /// <summary>
    /// When true, team is used and job is ignored. When false, job is used and team is ignored.
    /// This holds for the name, the bonus line, the unit list and the description.
    /// </summary>
    public bool thisteam;
    /// <summary>
    /// Group shown when thisteam is true. Its ToString() is used directly as a localization key.
    /// </summary>
    public team team;
    /// <summary>
    /// Group shown when thisteam is false. Its ToString() is also used as a localization key.
    /// </summary>
    public Job job;

    /// <summary>
    /// Marks a store entry. It changes where Start looks for the icon, and together with thisinven
    /// it lets pointer enter and exit open and close the panel.
    /// </summary>
    public bool thisstore;
    /// <summary>
    /// Marks an inventory entry. Like thisstore, it lets the pointer hover open and close the
    /// panel.
    /// </summary>
    public bool thisinven;
    /// <summary>
    /// Selection flag that selcetthis() clears on this entry and on every sibling entry before
    /// filling the panel.
    /// </summary>
    public bool thisselect;
    /// <summary>
    /// When true, Start adds selcetthis() as the Button's click listener. The GameObject must then
    /// carry a Button, or GetComponent returns null and the AddListener call throws.
    /// </summary>
    public bool thisselectbtn;
    /// <summary>
    /// Runs once before the first frame the component is active. It caches the icon sprite and
    /// wires up the click listener.
    /// </summary>
    void Start()
    {
        // Store entries and other entries are built with different nesting, so the icon Image sits
        // one level deeper for non-store entries.
        if (!thisstore)
        {
            // Non-store layout: the Image on the first child of the first child. If that child or
            // Image is missing, reading .sprite throws.
            thisIcon = transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite;
        }
        else
        {
            // Store layout: the Image directly on the first child.
            thisIcon = transform.GetChild(0).GetComponent<Image>().sprite;
        }
        
        // Only entries marked as select buttons react to clicks. The other entries rely on hover
        // or EventSystem focus.
        if(thisselectbtn)
        {
            // The lambda is added once per Start call. It routes the click through selcetthis so
            // sibling flags are cleared before the panel is filled.
            GetComponent<Button>().onClick.AddListener(() => { selcetthis(); });
        }

    }
    /// <summary>
    /// Pointer hover opens the panel only for store or inventory entries. Other entries open
    /// through focus or a click.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // This check mirrors the one in OnPointerExit, so every hover-opened panel also closes on
        // hover-out.
        if (thisstore || thisinven)
        {
            select();
        }
    }
    
    /// <summary>
    /// Fills and opens the panel for this entry. It resets all slots, fills them from the group's
    /// unit list, sets the description, brightens the owned units and copies the icon. It is
    /// reached from pointer enter (store or inventory) and from selcetthis. The steps must stay in
    /// this order, because the brightening pass relies on the reset having dimmed every slot first.
    /// </summary>
    public void select()
    {
        // The panel is switched on before it is filled. Its children are set up in the same call,
        // so they are ready before the frame renders.
        S_UI.SetActive(true);
        // The locale is picked by index, EscManager.Instance.localcount, into
        // AvailableLocales.Locales, so that value must be a valid index. The same table,
        // "MyTable", and the same locale are used for every lookup in this method.
        S_Name.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisteam ? team.ToString() : job.ToString(), LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
        // Reset pass over every slot, whether or not the previous fill used it. This stops a
        // larger group shown earlier from leaving extra slots visible.
        for (int i = 0; i < S_Char.Length; i++)
        {
            // S_Char holds GameObjects, so .gameObject is the same object. Every slot starts
            // hidden, and the group loop below re-enables only the first Count slots.
            S_Char[i].gameObject.SetActive(false);
            // Dims the unit sprite to alpha 80/255, about 0.31. The root Image's rarity tint is
            // not reset here, so it keeps its last value until the group loop overwrites it.
            S_Char[i].transform.GetChild(1).GetComponent<Image>().color = new Color(1,1,1,80f/255);
            // The name text gets the same dim alpha. Units the player already has are raised back
            // to full white in the pass after the switch.
            S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 80f / 255);
        }

        // Team branch. Every case below fills the slots from its own UnitManager list in the same
        // way and then sets a description whose key is the literal sentence.
        if (thisteam)
        {
            // Example: if the team key resolves to "A" and the attack key to "B", the text becomes
            // "A B+ 20%". The "+ 20%" part is appended as is and is not localized.
            S_State.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", team.ToString(), LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0) + " " + LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "공격력", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0) + "+ 20%";
            // There is no default case. A team value not listed here leaves every slot hidden and
            // S_Ex showing the previous entry's description.
            switch (team)
            {
                // Each case reads its list from UnitManager.Instance. The loop runs to that list's
                // Count and not to S_Char.Length, so a list longer than the slot array throws
                // IndexOutOfRangeException.
                case team.저승:
                    // Example: with 3 units in The_afterlife, slots 0 to 2 are shown and filled,
                    // and slots 3 and up stay hidden from the reset pass.
                    for (int i = 0; i < UnitManager.Instance.The_afterlife.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        // The unit sprite goes on child 1, the same Image that the reset pass
                        // dimmed.
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.The_afterlife[i].img;
                        // The unit's name serves as the localization key. The localized result on
                        // child 0 is also what the brightening pass compares against, so both must
                        // use the same key and locale.
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.The_afterlife[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                        // Rarity picks the tint of the slot's root Image. A rarity value outside
                        // these three cases leaves the tint from whatever unit last used that
                        // slot.
                        switch (UnitManager.Instance.The_afterlife[i].rare)
                        {
                            // The three tints are hex strings turned into colours by
                            // GameManager.Instance.ColorHex.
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
                    // The whole sentence is the lookup key in MyTable. Changing the literal
                    // without changing the table entry breaks the lookup, and OnSelect holds its
                    // own copy that has to match.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "저승유닛의 스킬 범위가 2배 증가됩니다플레이어가 튕겨낸 유닛스킬의 크기가 8배 증가합니다 (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Same fill as the other cases, drawn from UnitManager.Instance.Dungeon.
                case team.던전:
                    for (int i = 0; i < UnitManager.Instance.Dungeon.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Dungeon[i].img;
                        // In this case the tint is set before the name. The order has no effect,
                        // because the two steps write to different components of the slot.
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
                        // The name is written after the tint, but it is still in place before the
                        // brightening pass reads it.
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Dungeon[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    }
                    // The description key is the literal sentence, and it must match the MyTable
                    // entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "던전유닛이 생성하는 무기가 주는 피해량이 2배 증가합니다.플레이어가 튕겨낸 유닛스킬의 경로에 무작위 던전유닛의 무기를 생성합니다. (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Fantasy. Its Count must not exceed
                // S_Char.Length.
                case team.판타지:
                    for (int i = 0; i < UnitManager.Instance.Fantasy.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Fantasy[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Fantasy[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "판타지 유닛이 스킬을 사용하면 모든 아군 마나를 20% 회복합니다.플레이어가 유닛스킬을 튕겨내면 모든 아군유닛의 마나의 50%만큼 마나의 회복합니다. (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Otherworld, with the same slot-count
                // requirement.
                case team.이계인:
                    for (int i = 0; i < UnitManager.Instance.Otherworld.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Otherworld[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Otherworld[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "모든 아군이 기절한 대상을 공격할때 100% 추가피해를 줍니다.플레이어가 튕겨낸 스킬을 맞으면 적이 2초간 기절합니다. 이미 대상이 기절했다면 이계인의 공격력의 합만큼 피해를 줍니다. (쿨타임 3초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Performer, with the same slot-count
                // requirement.
                case team.연주자:
                    for (int i = 0; i < UnitManager.Instance.Performer.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Performer[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Performer[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "연주가 유닛은 마나를 초당 10만큼 얻습니다. 연주가의 스킬범위내에 있는 유닛도 같은효과를 얻습니다.플레이어가 유닛스킬을 튕겨내면 연주자의 마나를 20% 회복합니다. (쿨타임 3초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Trap, with the same slot-count requirement.
                case team.함정:
                    for (int i = 0; i < UnitManager.Instance.Trap.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Trap[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Trap[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "함정들이 플레이어 공격력의 50%를 얻습니다. 함정들은 기절하지 않습니다.플레이어가 유닛스킬을 튕겨내면 튕기는 톱날을 3개 생성합니다. 톱날은 함정의 공격력의 합만큼 피해를 줍니다. (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Wilderness, with the same slot-count
                // requirement.
                case team.황야:
                    for (int i = 0; i < UnitManager.Instance.Wilderness.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Wilderness[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Wilderness[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "10초마다 플레이어 방향으로 기차를 불러옵니다.기차는 황야 캐릭터들의 공격력 합의 100% 만큼 피해를 입힙니다. 플레이어가 유닛스킬을 튕겨내면 그방향으로 기차를 불러옵니다. (쿨타임 10초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Knight, with the same slot-count
                // requirement.
                case team.기사:
                    for (int i = 0; i < UnitManager.Instance.Knight.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Knight[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Knight[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "기사가 공격할땐 전방으로 기절할땐 무작위 방향으로 검기를 발사합니다. 검기는 기사의 공격력의 합의 100% 피해를 입힙니다.플레이어가 튕겨낸 스킬이 0.05초마다 두갈래의 검기를 날려 기사의 공격력 합의 100% 추가 피해를 입힙니다. (쿨타임 10초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Anomalous_phenomenon, with the same
                // slot-count requirement.
                case team.이상현상:
                    for (int i = 0; i < UnitManager.Instance.Anomalous_phenomenon.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Anomalous_phenomenon[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Anomalous_phenomenon[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // Last team case. The literal key must match the MyTable entry and the copy in
                    // OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "이상현상 유닛들의 크기가 두배로 커집니다.플레이어가 튕겨낸 스킬에 저주를 둘러 주변적을 끌어당깁니다. (쿨타임 2초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
            }
        } else
        {
            // Job branch. It builds the bonus line the same way as the team branch, with
            // job.ToString() as the first key.
            S_State.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", job.ToString(), LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0) + " " + LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "공격력", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0) + "+ 20%";
            // There is no default case. A Job value not listed leaves all slots hidden and S_Ex
            // unchanged from the previous fill.
            switch (job)
            {
                // Fill drawn from UnitManager.Instance.Curse. Its Count must not exceed
                // S_Char.Length.
                case Job.저주:
                    for (int i = 0; i < UnitManager.Instance.Curse.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Curse[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Curse[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "저주사 근처에 3마리의 저주해골이 회전합니다. 저주해골은 저주사의 공격력의 100% 피해를 줍니다.플레이어가 유닛스킬을 튕겨내면 저주해골이 플레이어에게도 생성됩니다. 저주해골은 저주사의 공격력의 합만큼 피해를 줍니다.(쿨타임 10초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Merchant, with the same slot-count
                // requirement.
                case Job.상인:
                    for (int i = 0; i < UnitManager.Instance.Merchant.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Merchant[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Merchant[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "상인들의 패시브와 스킬은 2번 발동됩니다.플레이어가 유닛스킬을 튕겨내면 상인유닛의 패시브가 발동됩니다.", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Crusher, with the same slot-count
                // requirement.
                case Job.분쇄자:
                    for (int i = 0; i < UnitManager.Instance.Crusher.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Crusher[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Crusher[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "분쇄자가 체력이 30% 이하인 적을 즉시 처형합니다. (보스는 10%이하)플레이어가 튕겨낸 유닛스킬의 맞은적이 체력이 30% 이하라면 즉시 처형합니다. (보스는 10%이하)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Mechanic, with the same slot-count
                // requirement.
                case Job.정비사:
                    for (int i = 0; i < UnitManager.Instance.Mechanic.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Mechanic[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Mechanic[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "정비사가 스킬을 사용하면 주변에 랜치를 휘둘러 적을 기절시킵니다.플레이어가 유닛스킬을 튕겨내면 1초간 그스킬이 유도능력을 가집니다. (쿨타임 2초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Warrior, with the same slot-count
                // requirement.
                case Job.전사:
                    for (int i = 0; i < UnitManager.Instance.Warrior.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Warrior[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Warrior[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "플레이어가 피해를 받으면 즉시 그방향으로 방패마법을 사용해 적을 밀쳐내고 2초간 기절시킵니다.(보스제외)플레이어가 유닛스킬을 튕겨내면 그스킬에 맞은 적들을 즉시 밀쳐내고 1초간 기절시킵니다. (쿨타임 2초) (보스제외)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Speedster, with the same slot-count
                // requirement.
                case Job.속도광:
                    for (int i = 0; i < UnitManager.Instance.Speedster.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Speedster[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Speedster[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must match the MyTable entry and the copy in OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "플레이어가 공격할때 마다 공격속도가 1%씩 빨라집니다. 최대 200회 중첩됩니다. 매 웨이브가 시작되면 초기화됩니다.플레이어가 유닛스킬을 튕겨내면 스킬의 속도가 2배 증가하고 속도광의 공격력합만큼 추가피해를 줍니다.(쿨타임 3초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Transcendence, with the same slot-count
                // requirement.
                case Job.초월자:
                    for (int i = 0; i < UnitManager.Instance.Transcendence.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Transcendence[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Transcendence[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // Last job case. The literal key must match the MyTable entry and the copy in
                    // OnSelect.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "초월자유닛들이 전투시작후 10초뒤 초월합니다. 초월된 유닛의 치명타확률과 치명타데미지가 3배 증가합니다.플레이어가 유닛스킬을 튕겨내면 초월자의 힘을 분출해 초월자의 공격력합만큼 피해를 줍니다.(쿨타임 8초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
            }
        }

        // Brightening pass. It runs after the switch, so it only sees slots the current fill
        // switched on, and any stale text on hidden slots is ignored.
        for (int i = 0; i < S_Char.Length; i++)
        {
            // The activeSelf check skips the slots left hidden by the reset, which would otherwise
            // be compared using another group's old names.
            if (S_Char[i].gameObject.activeSelf)
            {
                // For each visible slot, every unit in nowUnits is checked. The cost is slots
                // times units, with one localization lookup per pair.
                foreach (Unitstate unit in GameManager.Instance.nowUnits)
                {
                    // Units are matched by localized display name, not by reference or id. Any two
                    // units whose names localize to the same string match each other. Both sides
                    // use the same table and locale, so a locale change between fills is handled.
                    if (S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text == LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0))
                    {
                        // Color.white restores alpha to 1, which undoes the 80/255 dimming for
                        // both the sprite and the name. Several matches for the same slot just set
                        // white again.
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().color = Color.white;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
                    }
                }
            }
        }

        // backicon is optional and is skipped when unassigned. Icon has no such guard.
        if (backicon != null)
            backicon.sprite = thisIcon;
        // thisIcon holds what Start cached, or the serialized value if Start has not run yet.
        Icon.sprite = thisIcon;
    }

    /// <summary>
    /// Closes the panel on hover-out, but only for store or inventory entries. A panel opened by a
    /// click or by focus stays open until deselection or disabling.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        // This check matches OnPointerEnter, so hover only opens and closes panels for the same
        // kinds of entry.
        if(thisstore || thisinven)
        {
            // Only S_UI is hidden. The slot contents stay as they are until the next fill resets
            // them.
            S_UI.SetActive(false);
        }
    }

    /// <summary>
    /// Click handler wired in Start when thisselectbtn is set. It clears thisselect on every
    /// synergyUI under the same parent, this one included, then fills the panel.
    /// </summary>
    public void selcetthis()
    {
        // Walks the parent's direct children. The entry must have a parent, or transform.parent is
        // null and childCount throws.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            // Children without a synergyUI are skipped. Deeper descendants are not visited,
            // because only direct children are indexed.
            if (transform.parent.GetChild(i).GetComponent<synergyUI>() != null)
                transform.parent.GetChild(i).GetComponent<synergyUI>().thisselect = false;
        }
        // This calls select() directly, so the store and inventory check in OnPointerEnter does
        // not apply to clicks.
        select();
    }

    /// <summary>
    /// Hides the panel when this component or its GameObject is disabled, so the panel does not
    /// stay open after its entry goes away.
    /// </summary>
    private void OnDisable()
    {
        // Unity's overloaded null check also treats a destroyed S_UI as null, so disabling during
        // teardown does not throw here.
        if(S_UI != null)
        S_UI.SetActive(false);
    }

    /// <summary>
    /// Selection-driven counterpart of select(), opened by EventSystem focus regardless of the
    /// store or inventory flags. It follows the same reset, fill, and highlight order, bonus line
    /// included.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        // Unlike OnDisable, there is no null guard. S_UI must be assigned when focus arrives.
        S_UI.SetActive(true);
        // Same name lookup as select(): the enum's ToString() is the key, with the locale picked
        // by EscManager.Instance.localcount.
        S_Name.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", thisteam ? team.ToString() : job.ToString(), LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
        // Reset pass: every slot is hidden and dimmed so that a smaller group does not show
        // leftovers from a larger one.
        for (int i = 0; i < S_Char.Length; i++)
        {
            // S_Char holds GameObjects, so .gameObject returns the slot itself.
            S_Char[i].gameObject.SetActive(false);
            // The unit sprite alpha is set to 80/255. The root rarity tint is left as it is until
            // a case overwrites it.
            S_Char[i].transform.GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 80f / 255);
            // The name text is dimmed to match. Owned units are brightened after the switch.
            S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 80f / 255);
        }

        // Team branch. It mirrors select(), so any change to a case or to a literal key must be
        // made in both methods.
        if (thisteam)
        {
            // Builds "<team> <attack>+ 20%", with the two names localized and the "+ 20%" suffix
            // added unchanged.
            S_State.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", team.ToString(), LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0) + " " + LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "공격력", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0) + "+ 20%";
            // No default case: an unlisted team leaves the slots hidden and the previous
            // description in S_Ex.
            switch (team)
            {
                // The list Count bounds the loop, so S_Char must have at least as many slots as
                // The_afterlife has units.
                case team.저승:
                    for (int i = 0; i < UnitManager.Instance.The_afterlife.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        // The sprite goes on child 1, and the localized name on child 0 is read
                        // again by the brightening pass.
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.The_afterlife[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.The_afterlife[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                        // Rarity chooses the root tint. Any other rarity keeps the slot's previous
                        // tint.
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
                    // The literal sentence is the MyTable key and must stay identical to
                    // select()'s copy.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "저승유닛의 스킬 범위가 2배 증가됩니다플레이어가 튕겨낸 유닛스킬의 크기가 8배 증가합니다 (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Dungeon. In this case the tint is set
                // before the name, which changes nothing visible.
                case team.던전:
                    for (int i = 0; i < UnitManager.Instance.Dungeon.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Dungeon[i].img;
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
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Dungeon[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    }
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "던전유닛이 생성하는 무기가 주는 피해량이 2배 증가합니다.플레이어가 튕겨낸 유닛스킬의 경로에 무작위 던전유닛의 무기를 생성합니다. (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Fantasy, with the same slot-count
                // requirement.
                case team.판타지:
                    for (int i = 0; i < UnitManager.Instance.Fantasy.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Fantasy[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Fantasy[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "판타지 유닛이 스킬을 사용하면 모든 아군 마나를 20% 회복합니다.플레이어가 유닛스킬을 튕겨내면 모든 아군유닛의 마나의 50%만큼 마나의 회복합니다. (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Otherworld, with the same slot-count
                // requirement.
                case team.이계인:
                    for (int i = 0; i < UnitManager.Instance.Otherworld.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Otherworld[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Otherworld[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "모든 아군이 기절한 대상을 공격할때 100% 추가피해를 줍니다.플레이어가 튕겨낸 스킬을 맞으면 적이 2초간 기절합니다. 이미 대상이 기절했다면 이계인의 공격력의 합만큼 피해를 줍니다. (쿨타임 3초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Performer, with the same slot-count
                // requirement.
                case team.연주자:
                    for (int i = 0; i < UnitManager.Instance.Performer.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Performer[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Performer[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "연주가 유닛은 마나를 초당 10만큼 얻습니다. 연주가의 스킬범위내에 있는 유닛도 같은효과를 얻습니다.플레이어가 유닛스킬을 튕겨내면 연주자의 마나를 20% 회복합니다. (쿨타임 3초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Trap, with the same slot-count requirement.
                case team.함정:
                    for (int i = 0; i < UnitManager.Instance.Trap.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Trap[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Trap[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "함정들이 플레이어 공격력의 50%를 얻습니다. 함정들은 기절하지 않습니다.플레이어가 유닛스킬을 튕겨내면 튕기는 톱날을 3개 생성합니다. 톱날은 함정의 공격력의 합만큼 피해를 줍니다. (쿨타임 5초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Wilderness, with the same slot-count
                // requirement.
                case team.황야:
                    for (int i = 0; i < UnitManager.Instance.Wilderness.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Wilderness[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Wilderness[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "10초마다 플레이어 방향으로 기차를 불러옵니다.기차는 황야 캐릭터들의 공격력 합의 100% 만큼 피해를 입힙니다. 플레이어가 유닛스킬을 튕겨내면 그방향으로 기차를 불러옵니다. (쿨타임 10초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Knight, with the same slot-count
                // requirement.
                case team.기사:
                    for (int i = 0; i < UnitManager.Instance.Knight.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Knight[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Knight[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "기사가 공격할땐 전방으로 기절할땐 무작위 방향으로 검기를 발사합니다. 검기는 기사의 공격력의 합의 100% 피해를 입힙니다.플레이어가 튕겨낸 스킬이 0.05초마다 두갈래의 검기를 날려 기사의 공격력 합의 100% 추가 피해를 입힙니다. (쿨타임 10초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Anomalous_phenomenon, with the same
                // slot-count requirement.
                case team.이상현상:
                    for (int i = 0; i < UnitManager.Instance.Anomalous_phenomenon.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Anomalous_phenomenon[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Anomalous_phenomenon[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "이상현상 유닛들의 크기가 두배로 커집니다.플레이어가 튕겨낸 스킬에 저주를 둘러 주변적을 끌어당깁니다. (쿨타임 2초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
            }
        }
        else
        {
            // Job branch. It builds the bonus line from job.ToString(), the attack key and the "+
            // 20%" suffix.
            S_State.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", job.ToString(), LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0) + " " + LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "공격력", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0) + "+ 20%";
            // No default case: an unlisted Job leaves the slots hidden and S_Ex unchanged.
            switch (job)
            {
                // Fill drawn from UnitManager.Instance.Curse. Its Count must not exceed
                // S_Char.Length.
                case Job.저주:
                    for (int i = 0; i < UnitManager.Instance.Curse.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Curse[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Curse[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "저주사 근처에 3마리의 저주해골이 회전합니다. 저주해골은 저주사의 공격력의 100% 피해를 줍니다.플레이어가 유닛스킬을 튕겨내면 저주해골이 플레이어에게도 생성됩니다. 저주해골은 저주사의 공격력의 합만큼 피해를 줍니다.(쿨타임 10초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Merchant, with the same slot-count
                // requirement.
                case Job.상인:
                    for (int i = 0; i < UnitManager.Instance.Merchant.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Merchant[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Merchant[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "상인들의 패시브와 스킬은 2번 발동됩니다.플레이어가 유닛스킬을 튕겨내면 상인유닛의 패시브가 발동됩니다.", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Crusher, with the same slot-count
                // requirement.
                case Job.분쇄자:
                    for (int i = 0; i < UnitManager.Instance.Crusher.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Crusher[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Crusher[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "분쇄자가 체력이 30% 이하인 적을 즉시 처형합니다. (보스는 10%이하)플레이어가 튕겨낸 유닛스킬의 맞은적이 체력이 30% 이하라면 즉시 처형합니다. (보스는 10%이하)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Mechanic, with the same slot-count
                // requirement.
                case Job.정비사:
                    for (int i = 0; i < UnitManager.Instance.Mechanic.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Mechanic[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Mechanic[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "정비사가 스킬을 사용하면 주변에 랜치를 휘둘러 적을 기절시킵니다.플레이어가 유닛스킬을 튕겨내면 1초간 그스킬이 유도능력을 가집니다. (쿨타임 2초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Warrior, with the same slot-count
                // requirement.
                case Job.전사:
                    for (int i = 0; i < UnitManager.Instance.Warrior.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Warrior[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Warrior[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "플레이어가 피해를 받으면 즉시 그방향으로 방패마법을 사용해 적을 밀쳐내고 2초간 기절시킵니다.(보스제외)플레이어가 유닛스킬을 튕겨내면 그스킬에 맞은 적들을 즉시 밀쳐내고 1초간 기절시킵니다. (쿨타임 2초) (보스제외)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Speedster, with the same slot-count
                // requirement.
                case Job.속도광:
                    for (int i = 0; i < UnitManager.Instance.Speedster.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Speedster[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Speedster[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "플레이어가 공격할때 마다 공격속도가 1%씩 빨라집니다. 최대 200회 중첩됩니다. 매 웨이브가 시작되면 초기화됩니다.플레이어가 유닛스킬을 튕겨내면 스킬의 속도가 2배 증가하고 속도광의 공격력합만큼 추가피해를 줍니다.(쿨타임 3초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
                // Fill drawn from UnitManager.Instance.Transcendence, with the same slot-count
                // requirement.
                case Job.초월자:
                    for (int i = 0; i < UnitManager.Instance.Transcendence.Count; i++)
                    {
                        S_Char[i].SetActive(true);
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().sprite = UnitManager.Instance.Transcendence[i].img;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", UnitManager.Instance.Transcendence[i].name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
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
                    // The literal key must stay identical to select()'s copy and to the MyTable
                    // entry.
                    S_Ex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "초월자유닛들이 전투시작후 10초뒤 초월합니다. 초월된 유닛의 치명타확률과 치명타데미지가 3배 증가합니다.플레이어가 유닛스킬을 튕겨내면 초월자의 힘을 분출해 초월자의 공격력합만큼 피해를 줍니다.(쿨타임 8초)", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0);
                    break;
            }
        }

        // Brightening pass. It only looks at slots that the switch above re-enabled.
        for (int i = 0; i < S_Char.Length; i++)
        {
            // Hidden slots may still hold another group's names, so they are skipped.
            if (S_Char[i].gameObject.activeSelf)
            {
                // Each unit currently in GameManager.Instance.nowUnits is checked against each
                // visible slot.
                foreach (Unitstate unit in GameManager.Instance.nowUnits)
                {
                    // The match is on localized text, using the same table and locale as the slot
                    // names, so units whose names localize identically match each other.
                    if (S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text == LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount], 0))
                    {
                        // Setting white restores full alpha on the sprite and the name, which
                        // undoes the reset's 80/255 dimming.
                        S_Char[i].transform.GetChild(1).GetComponent<Image>().color = Color.white;
                        S_Char[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
                    }
                }
            }
        }

        // backicon is optional, and Icon is not guarded.
        if (backicon != null)
            backicon.sprite = thisIcon;
        // This copies the cached icon, or the serialized value if Start has not yet run.
        Icon.sprite = thisIcon;
    }

    /// <summary>
    /// Focus loss hides the panel whatever the store, inventory or button flags are. This differs
    /// from OnPointerExit, which checks them.
    /// </summary>
    public void OnDeselect(BaseEventData eventData)
    {
        // The slot contents are left in place, and the next fill resets them.
        S_UI.SetActive(false);
    }
}
