/*
 * A singleton that owns the Escape key (or joystick button 7), window mode, quitting and the
 * language choice. Each press either works the inventory board's buttons, skips a running
 * cutscene, or toggles the pause menu and recomputes Time.timeScale from which other panels are
 * open. Language changes store an index into the available locales in PlayerPrefs and retranslate
 * every TextMeshProUGUI. Check finds a text's table key by matching it in the selected locale, so
 * each switch translates all texts first and assigns SelectedLocale last.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using UnityEngine.UI;

public class EscManager : MonoBehaviour
{
    public GameObject skipbtn;
    public int localcount;
    public TMPro.TextMeshProUGUI localtext;

    public GameObject Escui;
    public GameObject joural;
    public GameObject setting;
    public bool nowTuto;
    public GameObject wincheck;
    float foundscale; // the time scale the menu found when it opened

    /// <summary>
    /// Set in Awake; a second copy destroys its own GameObject and returns before the frame-rate
    /// and locale setup runs.
    /// </summary>
    public static EscManager Instance { get; private set; }
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // 이미 인스턴스가 존재하면 새로운 인스턴스는 파괴됩니다.
            Destroy(gameObject);
            return;
        }
        else
        {
            Instance = this;
        }
        QualitySettings.vSyncCount = 0; // 수직동기화 0 끄기
        Application.targetFrameRate = 144; // 프레임 고정하기.

        // GetInt returns 0 when nothing has been saved, so a first run starts on the first
        // available locale.
        localcount = PlayerPrefs.GetInt("localcount");
        localtext.text = LocalizationSettings.AvailableLocales.Locales[localcount].LocaleName;
        // localset looks the texts up in the locale they show now, then selects the saved one.
        localset(localcount);
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[localcount];
    }
    private void Start()
    {
        // The wincheck marker is shown while windowed; windowmode sets it from Screen.fullScreen
        // read right after requesting the new resolution.
        wincheck.SetActive(!Screen.fullScreen);
    }
    /// <summary>
    /// Searches including inactive objects, then returns whichever match comes first in the
    /// returned array that is active in the hierarchy, or null when none is.
    /// </summary>
    T FindActiveComponent<T>() where T : Component
    {
        T[] components = FindObjectsOfType<T>(true); // true: Inactive된 오브젝트도 포함
        foreach (T component in components)
        {
            if (component.gameObject.activeInHierarchy)
            {
                return component;
            }
        }
        return null;
    }

    /// <summary>
    /// Called when the pause menu closes, so the first active AnyKeyThisSelect found gets
    /// selectthis called on it.
    /// </summary>
    public void anykey()
    {
        var obj = FindActiveComponent<AnyKeyThisSelect>();
        if (obj != null)
        {
            obj.selectthis();
        }
    }
    // Update is called once per frame
    void Update()
    {
        
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton7))
        {
            if (GameManager.Instance != null)
            {
                // With the inventory open outside the tutorial, Esc presses Store_Go if it is
                // showing, otherwise Game_Go, and returns at once, so the journal and settings
                // panels below stay as they are.
                if (GameManager.Instance.inven.activeSelf && !nowTuto)
                {
                    if (GameManager.Instance.inven.GetComponent<Unit_Board>().Store_Go.activeSelf)
                    {
                        GameManager.Instance.inven.GetComponent<Unit_Board>().Store_Go.GetComponent<Button>().onClick.Invoke();
                        return;
                    }
                    else
                    {
                        GameManager.Instance.inven.GetComponent<Unit_Board>().Game_Go.GetComponent<Button>().onClick.Invoke();
                        return;
                    }
                }
                else
                {
                    
                    if (!GameManager.Instance.cutstart)
                    {
                        // foundscale is captured only on opening, before the toggle, so closing
                        // can restore the speed the menu interrupted.
                        if (!Escui.activeSelf)
                            foundscale = Time.timeScale;
                        Escui.SetActive(!Escui.activeSelf);
                        if (!Escui.activeSelf)
                        {
                            anykey();
                        }
                            
                        // Any open store, unit board, risk, game-over or tutorial-boss panel keeps
                        // time at 0 whether the menu opens or closes. Otherwise the menu alone
                        // decides: open gives 0, closed gives 1. Example: closing the menu while
                        // the store is open leaves 0.
                        if (storemanager.Instance != null)
                        {
                            if (storemanager.Instance.gameObject.activeSelf)
                                Time.timeScale = 0;
                            else if (storemanager.Instance.Unit_board.gameObject.activeSelf)
                                Time.timeScale = 0;
                            else if (GameManager.Instance.riskui.gameObject.activeSelf)
                                Time.timeScale = 0;
                            else if (GameManager.Instance.GameoverUI.gameObject.activeSelf)
                                Time.timeScale = 0;
                            else if (GameManager.Instance.Tuto_boss.gameObject.activeSelf)
                                Time.timeScale = 0;
                            else
                                Time.timeScale = (Escui.activeSelf ? 0 : 1);
                        }
                        else
                        {
                            Time.timeScale = (Escui.activeSelf ? 0 : 1);
                        }
                        if (TutorialManager.Instance != null)
                        {
                            // At tutorial level 2 closing gives back the time scale the menu
                            // found: 0 once the dash target has frozen it.
                            if (TutorialManager.Instance.levelCount == 2)
                                Time.timeScale = Escui.activeSelf ? 0 : foundscale;
                        }
                    }                        
                    else
                    {
                        // During a cutscene Esc never opens the menu; it only skips, and only
                        // while the skip button is showing.
                        if (GameManager.Instance.skipbtn.gameObject.activeSelf)
                        {
                            GameManager.Instance.skipcut();
                        }
                    }
                }
            }

            // Every Esc press that reaches here closes the journal and settings panels, even when
            // no GameManager exists.
            if (joural != null)
            {
                if (joural.activeSelf)
                {
                    joural.SetActive(false);
                }
            }
            if (setting != null)
            {
                if (setting.activeSelf)
                {
                    setting.SetActive(false);
                }
            }

        }


    }
    /// <summary>
    /// Toggles between 1280x720 windowed and 1920x1080 exclusive full screen.
    /// </summary>
    public void windowmode() //창모드 토글하는 기능
    {
        if (Screen.fullScreen)
        {
            Screen.SetResolution(1280, 720, FullScreenMode.Windowed);
        }
        else
        {
            Screen.SetResolution(1920, 1080, FullScreenMode.ExclusiveFullScreen);
        }

        wincheck.SetActive(Screen.fullScreen);
    }
    public void BtnExit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Stores the index, updates the label and retranslates all texts.
    /// Resources.FindObjectsOfTypeAll also returns inactive objects, so hidden panels are
    /// translated too. Check matches each text in the still-selected old locale, and the lookup
    /// fetches the new one; SelectedLocale is only switched after the loop.
    /// </summary>
    public void localset(int x)
    {
        localcount = x;
        PlayerPrefs.SetInt("localcount", localcount);
        localtext.text = LocalizationSettings.AvailableLocales.Locales[localcount].LocaleName;
        TextMeshProUGUI[] alltexts = Resources.FindObjectsOfTypeAll<TextMeshProUGUI>();
        foreach (TextMeshProUGUI text in alltexts)
        {
            // An empty key means the text matched no table entry, and it is left unchanged.
            if (Check(text.text) != string.Empty)
            {
                
                text.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", Check(text.text), LocalizationSettings.AvailableLocales.Locales[localcount]);
            }

        }
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[localcount];
    }
    /// <summary>
    /// Steps forward with wrap-around: with three locales, index 2 goes to 0. The rest repeats
    /// localset's retranslation.
    /// </summary>
    public void localChange_Plus()
    {
        localcount++;
        if (localcount >= LocalizationSettings.AvailableLocales.Locales.Count)
        {
            localcount = 0;
        }
        PlayerPrefs.SetInt("localcount", localcount);
        localtext.text = LocalizationSettings.AvailableLocales.Locales[localcount].LocaleName;
        TextMeshProUGUI[] alltexts = Resources.FindObjectsOfTypeAll<TextMeshProUGUI>();
        foreach (TextMeshProUGUI text in alltexts)
        {
            if (Check(text.text) != string.Empty)
            {
                text.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", Check(text.text), LocalizationSettings.AvailableLocales.Locales[localcount]);
            }

        }
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[localcount];
    }

    /// <summary>
    /// Steps back with wrap-around: index 0 goes to the last locale, Count - 1.
    /// </summary>
    public void localChange_Minus()
    {
        localcount--;
        if (localcount < 0)
        {
            localcount = LocalizationSettings.AvailableLocales.Locales.Count - 1;
        }
        PlayerPrefs.SetInt("localcount", localcount);
        localtext.text = LocalizationSettings.AvailableLocales.Locales[localcount].LocaleName;
        TextMeshProUGUI[] alltexts = Resources.FindObjectsOfTypeAll<TextMeshProUGUI>();
        foreach (TextMeshProUGUI text in alltexts)
        {
            if (Check(text.text) != string.Empty)
            {
                text.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", Check(text.text), LocalizationSettings.AvailableLocales.Locales[localcount]);
            }

        }

        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[localcount];
    }

    /// <summary>
    /// Reverse lookup: returns the key of the first MyTable entry whose string in the selected
    /// locale equals the text exactly. Returns empty when there is no selected locale, no table or
    /// no match.
    /// </summary>
    public string Check(string text)
    {
        var locale = LocalizationSettings.SelectedLocale;

        if (locale != null)
        {
            var table = LocalizationSettings.StringDatabase.GetTable("MyTable");

            if (table != null)
            {
                foreach (var item in table.Values)
                {
                    if (item.GetLocalizedString(locale) == text)
                    {
                        return item.Key;
                    }
                }
            }
            else
                return string.Empty;

        }
        return string.Empty;
    }

}
