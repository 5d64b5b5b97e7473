/*
 * Runs the step-by-step tutorial as a scene singleton, driven by the level array and the current
 * index levelCount. Start either shuts the tutorial off when PlayerPrefs "Tutorial" is 1, or sets
 * up the current step: its text, prefab, player stop and teleport. Other scripts advance it by
 * calling NextLevel. NextLevel shows the Clear banner, then btnnextlevel moves to the next entry
 * and applies that step's special cases, such as handing out units through inven or opening the
 * store. Step 16 restores normal play and saves Tutorial = 1.
 */
using DamageNumbersPro;
using Febucci.UI.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Unit_Board;
using TMPro;
using FronkonGames.Artistic.TiltShift;
using static System.Net.Mime.MediaTypeNames;
using static item;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the tutorial spheres, skill checker and other scripts reach the tutorial
    /// through this reference.
    /// </summary>
    public static TutorialManager Instance { get; private set; }

    public GameObject tu_fu;
    public Button itembtn;
    public Button Game_Go;
    public Button itembtn_store;
    public GameObject tutorialUI;
    [SerializeField] public GameObject invento;
    /// <summary>
    /// One entry per tutorial step, indexed by levelCount; each gives the prefab to show, objects
    /// to switch off and on, localization keys for name and description, a player stop flag, an
    /// optional teleport point and whether btn is shown.
    /// </summary>
    [SerializeField] public Level[] level;
    public TextMeshProUGUI Nametext;
    public TextMeshProUGUI Extext;
    public TextMeshProUGUI Numtext;
    /// <summary>
    /// Current step index; btnnextlevel increments it before reading level, and Start uses whatever
    /// value it holds.
    /// </summary>
    public int levelCount;
    /// <summary>
    /// Raised by cannon spheres; reaching 3 finishes the cannon step.
    /// </summary>
    [HideInInspector] public int cannonCount;
    [SerializeField] public GameObject Clear;
    public GameObject btn;
    public Button Sellbtn;
    public GameObject itemui;
    public GameObject background_black;
    public GameObject back;
    public GameObject synge;
    public GameObject spaceui;
    public GameObject go_ingame;
    int fu_count;
    bool[] fucheck = new bool[3];
    public GameObject eventui;
    public GameObject eventtimer;
    /// <summary>
    /// Name of the unit handed out at step 6, used again at step 10 to hand out the same unit by
    /// name.
    /// </summary>
    string saveunit;
    bool eightclear;
    void Awake()
    {
        // Keeps the first instance; a later duplicate destroys its own GameObject and returns
        // before it can overwrite Instance.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }
    T FindActiveComponent<T>() where T : Component
    {
        T[] all = FindObjectsOfType<T>(true); // true => 비활성 오브젝트 포함

        // Passing true makes FindObjectsOfType return components on inactive objects too, so this
        // picks the first one whose GameObject is active in the hierarchy; it returns null when
        // none is.
        foreach (T comp in all)
        {
            if (comp.gameObject.activeInHierarchy)
            {
                return comp;
            }
        }

        return null;
    }
    public void anykey()
    {
        // Does nothing when no AnyKeyThisSelect is active.
        var clickTarget = FindActiveComponent<AnyKeyThisSelect>();
        if (clickTarget != null)
        {
            clickTarget.selectthis();
        }
    }
    public void unitboradTu()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the board tutorial also shows before
        // the tutorial state was ever saved.
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            GameManager.Instance.unitboradTu.SetActive(true);
        }
    }
    /// <summary>
    /// Counts each distinct fusion index only once, so repeated calls with the same index do nothing;
    /// index must be 0, 1 or 2. The panel opens when all three have been seen.
    /// </summary>
    public void tufusion(int index)
    {
        if (!fucheck[index])
        {
            fucheck[index] = true;
            fu_count++;
            if(fu_count > 2)
            {
                tu_fu.SetActive(true);
            }
        }
    }
    void Start()
    {
        // A value of 1 marks a finished tutorial: its UI and this object are hidden, but the
        // current locale is still applied before returning.
        if (PlayerPrefs.GetInt("Tutorial") == 1)
        {
            tutorialUI.SetActive(false);
            gameObject.SetActive(false);
            EscManager.Instance.localset(EscManager.Instance.localcount);
            return;
        }
        EscManager.Instance.nowTuto = true;
        // The start-game button stays disabled until step 16 enables it again.
        Game_Go.interactable = false;
        GameManager.Instance.riskimg.gameObject.SetActive(false);
        GameManager.Instance.wavestart = true;
        tutorialUI.SetActive(true);
        gameObject.SetActive(true);
        storemanager.Instance.gameObject.SetActive(false);
        Time.timeScale = 1f;
        GameManager.Instance.ingameui.SetActive(true);
        level[1].pre.GetComponent<Unit>().Default_state.attackcool = 1f;
        // The step number is shown one-based: levelCount 0 displays "1.".
        Numtext.text = (levelCount + 1).ToString() + ".";
        // Name and description come from the "MyTable" string table under the keys stored on the
        // level, in the locale at index EscManager.localcount.
        Nametext.text = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", level[levelCount].Name, UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        Extext.text = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", level[levelCount].Ex, UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        // At step 3, when charmanager.charcount is 1, the description uses a fixed key instead of
        // the level's own.
        if (levelCount == 3)
        {
            if (charmanager.Instance.charcount == 1)
            {
                Extext.text = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "Q - 범위증가 스킬, 마우스 우클릭 - 버프 스킬", UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
            }
        }
        level[levelCount].pre.SetActive(true);
        level[levelCount].pre.SetActive(true);
        GameManager.Instance.player.stop = level[levelCount].stop;
        // With a teleport point, the player is placed there at once and the teleport coroutine
        // keeps it there for a while.
        if (level[levelCount].telport != null)
        {
            GameManager.Instance.player.transform.position = level[levelCount].telport.position;
            StartCoroutine(teleport());
        }
        btn.SetActive(level[levelCount].btn);

        // When starting at step 6, a random unit is put on the board; at step 9 the board is sold
        // off and the inventory hidden.
        if (levelCount == 6)
        {
            inven();
        }
        if (levelCount == 9)
        {
            storemanager.Instance.Unit_board.GetComponent<Unit_Board>().AllSell();
            invento.SetActive(false);
        }
        EscManager.Instance.localset(EscManager.Instance.localcount);
    }
    public IEnumerator teleport()
    {
        // Each WaitForSecondsRealtime yield lasts at least one frame, so for about 100 frames the
        // player is pinned to the current step's point with tustop held true. level[levelCount] is
        // reread each pass, so an advance mid-loop follows the new step's point.
        for (int i = 0; i < 100; i++)
        {
            GameManager.Instance.tustop = true;
            if (level[levelCount].telport != null)
            {
                GameManager.Instance.player.transform.position = level[levelCount].telport.position;
            }
            yield return new WaitForSecondsRealtime(0.001f);
        }
        GameManager.Instance.tustop = false;
    }
    public IEnumerator nextstage()
    {
        // The banner shows for 1.2 unscaled seconds, so it still closes while inven has set
        // timeScale to 0.
        Clear.SetActive(true);
        yield return new WaitForSecondsRealtime(1.2f);
        Clear.SetActive(false);
        btnnextlevel();
    }
    public void NextLevel()
    {
        StartCoroutine(nextstage());
    }
    public void btnnextlevel()
    {
        // Incremented first, so everything below reads the new step's entry.
        levelCount++;
        // offobj is processed before onobj, so an object listed in both ends up active.
        for (int i = 0; level[levelCount].offobj.Length > i; i++)
        {
            level[levelCount].offobj[i].SetActive(false);
        }
        for (int i = 0; level[levelCount].onobj.Length > i; i++)
        {
            level[levelCount].onobj[i].SetActive(true);
        }
        Numtext.text = (levelCount + 1).ToString() + ".";
        Nametext.text = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", level[levelCount].Name, UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        Extext.text = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", level[levelCount].Ex, UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        if (levelCount == 3)
        {
            Extext.text = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "Q , 마우스 우클릭", UnityEngine.Localization.Settings.LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        }
        level[levelCount].pre.SetActive(true);
        // Clears leftover velocity so the player does not keep sliding into the new step.
        GameManager.Instance.player.GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
        GameManager.Instance.player.stop = level[levelCount].stop;
        if (level[levelCount].stop)
        {
            GameManager.Instance.player.anim.SetBool("Run", false);
        }
        if (level[levelCount].telport != null)
        {
            GameManager.Instance.player.transform.position = level[levelCount].telport.position;
            StartCoroutine(teleport());
        }
        btn.SetActive(level[levelCount].btn);
        if (levelCount == 2)
        {
            spaceui.SetActive(true);
        }
        if (levelCount == 6)
        {
            inven();
            background_black.SetActive(true);
        }
        if(levelCount == 8)
        {
            synge.SetActive(true);
        }
        if(levelCount == 9)
        {
            // Step 9 presses the first active any-key button, then clicks the item button through
            // its onClick.
            anykey();
            itembtn.onClick.Invoke();
        }
        if(levelCount == 10)
        {
            // Step 10 puts the unit chosen at step 6 on the board twice more, found by saveunit;
            // this path does not pause time.
            inven(saveunit);
            inven(saveunit);
            Unit_Board.Instance.TuBtn(); 
        }
        if(levelCount == 11)
        {
            // Step 11 clears the board, hides the inventory, selects btn and opens the store.
            back.SetActive(true);
            storemanager.Instance.Unit_board.GetComponent<Unit_Board>().AllSell();
            invento.SetActive(false);
            btn.GetComponent<AnyKeyThisSelect>().selectthis();
            storemanager.Instance.storeOn();
        }
        if(levelCount == 12)
        {
            btn.GetComponent<AnyKeyThisSelect>().selectthis();
        }
        if(levelCount == 13)
        {
            itembtn_store.onClick.Invoke();
        }
        if(levelCount == 16)
        {
              // Step 16 ends the tutorial: it re-enables the start button and risk image, turns
              // this object off, shows event UI in event mode, and saves Tutorial = 1 so Start
              // skips the tutorial afterwards.
              Game_Go.interactable = true;
            btn.GetComponent<AnyKeyThisSelect>().selectthis();
            go_ingame.SetActive(true);
            gameObject.SetActive(false);
             GameManager.Instance.riskimg.gameObject.SetActive(true);
            if (StartManager.Instance.eventmod)
            {
                eventui.SetActive(true);
                eventtimer.SetActive(true);
            }
            EscManager.Instance.nowTuto = false;
            PlayerPrefs.SetInt("Tutorial", 1);
        }
    }
    public void inven(string name = null)
    {
        // With no name, a rarity is drawn with storemanager.GetWeightedRandom over its items, then
        // a random unit of that rarity is taken.
        if (name == null)
        {
            List<Unitstate> list = new List<Unitstate>();
            var rare = storemanager.Instance.GetWeightedRandom(storemanager.Instance.items);
            foreach (var state in UnitManager.Instance.Unitystate)
            {
                if (rare == state.rare)
                {
                    list.Add(state);
                }
            }
            // Integer Random.Range excludes the upper bound, so with 3 matches the index is 0, 1
            // or 2. The pick is deep-copied and its name saved for step 10.
            Unitstate unit = list[UnityEngine.Random.Range(0, list.Count)].DeepCopy();
            saveunit = unit.name;
            storemanager.Instance.Unit_board.GetComponent<Unit_Board>().Setting(unit);
            // Time stays frozen and selling disabled while the handed-out unit waits on the board.
            Time.timeScale = 0f;
            Sellbtn.interactable = false;
        }
        else
        {
            Unitstate unit = null;
            // The loop has no break, so when several states share the name the last one wins; that
            // state itself is passed, not a copy.
            foreach (var state in UnitManager.Instance.Unitystate)
            {
                if (state.name == name)
                {
                    unit = state;
                }
            }
            storemanager.Instance.Unit_board.GetComponent<Unit_Board>().Setting(unit);
        }
    }
    void Update()
    {
    }
}
