/*
 * Drives the title and lobby screen. Start can wipe saved prefs and pick a UI language from the
 * system language, sets a software cursor, unlocks boss-rush stage buttons from saved flags, and
 * either keeps the black intro or reveals the logo, buttons and music. Button handlers write the
 * chosen character, stage and mode into the charmanager and StartManager singletons and load
 * scenes through LoadingSceneManager. Two tween-driven slide shows run on storyui and storyui_R,
 * each paced by a counter and a busy flag so a click is ignored until the previous fade finishes.
 * The first slide show ends by zooming and loading the game scene; the replay resets itself.
 */
using UnityEngine;
using DamageNumbersPro;
using TMPro;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using DG.Tweening;
using Unity.VisualScripting;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class Mainmanager : MonoBehaviour
{
    public GameObject eventbtn;

    public GameObject weaponselectui;
    public Button rushselectgo;

    /// <summary>
    /// Parent of ten stage buttons: child a is stage a, and each button's child 3 is its selection
    /// marker.
    /// </summary>
    public GameObject weaponbtn;
    public GameObject modselectui;


    public GameObject powerupui;

    public GameObject charui;

    /// <summary>
    /// When true, Start clears all PlayerPrefs, sets the language from the system and sets Tutorial
    /// to 0, and the 0 key toggles eventbtn in Update.
    /// </summary>
    public bool display;
    public GameObject lunagrey, solargrey;
    public GameObject lunaeff, solareff;
    public Button selectbtn;
    public EscManager EscManager_;
    public SoundManager sound;

    public GameObject tutostartobj;

    public GameObject Black, logo, btn, bgm;
    public Texture2D cursorTexture;

    
    public GameObject storyui;
    /// <summary>
    /// Busy flag for story(). It is set when a step starts and cleared by that step's last tween
    /// callback, so clicks during a fade are ignored.
    /// </summary>
    bool storying;
    /// <summary>
    /// Index of the next storyui child panel to show: 0 means the story hasn't started, and 5 means
    /// the closing character panel is up.
    /// </summary>
    int storycount;
    public GameObject storyui_R;
    /// <summary>
    /// The same busy flag and panel counter as storying and storycount, used for the replay panels
    /// in storyui_R.
    /// </summary>
    bool storying_R;
    int storycount_R;
    public GameObject skipbtn_R;
    public Image white_R;

    public Sprite lunaui, solarui;

    public Image white;
    public GameObject skipbtn;
    /// <summary>
    /// The time scale goes back to 1 so the loaded scene does not start frozen if the game was
    /// paused.
    /// </summary>
    public void nextScean(string name)
    {
        
        LoadingSceneManager.LoadScene(name);
        Time.timeScale = 1;
    }
    public void tutostart()
    {
        PlayerPrefs.SetInt("tutostart_", 1);
    }
    /// <summary>
    /// All ten markers are hidden and only the chosen stage's marker is shown, then the go button
    /// is enabled.
    /// </summary>
    public void bossrush(int stage)
    {
        for (int a = 0; a < 10; a++)
        {
            weaponbtn.transform.GetChild(a).GetChild(3).gameObject.SetActive(false);
        }
        weaponbtn.transform.GetChild(stage).GetChild(3).gameObject.SetActive(true);
        // stage indexes both the button child and StartManager.stage, so it must be 0 to 9.
        StartManager.Instance.stage = stage;
        StartManager.Instance.selectweapon = true;
        rushselectgo.interactable = true;
    }
    /// <summary>
    /// Clears every marker and the weapon choice, which disables the go button again.
    /// </summary>
    public void bossrushnot()
    {
        for (int a = 0; a < 10; a++)
        {
            weaponbtn.transform.GetChild(a).GetChild(3).gameObject.SetActive(false);
        }
        StartManager.Instance.selectweapon = false;
        rushselectgo.interactable = false;
    }
    void Start()
    {
        // In display mode all saved prefs are wiped before the language index is chosen.
        if (display == true)
        {
            PlayerPrefs.DeleteAll();
            // 100 marks a language with no matching case; below, it falls back to 2, the English
            // slot.
            int langueage = 100;
            switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                langueage = 0;
                break;
            case SystemLanguage.ChineseTraditional:
                langueage = 1;
                break;
            case SystemLanguage.English:
                langueage = 2;
                break;
            case SystemLanguage.French:
                langueage = 3;
                break;
            case SystemLanguage.German:
                langueage = 4;
                break;
            case SystemLanguage.Japanese:
                langueage = 5;
                break;
            case SystemLanguage.Korean:
                langueage = 6;
                break;
            case SystemLanguage.Russian:
                langueage = 7;
                    break;
            case SystemLanguage.Spanish:
                langueage = 8;
                    break;
        }
        Invoke("soundtest", 0.1f);

        if (langueage == 100)
        {
            langueage = 2;
        }
        if (EscManager_ != null)
        {
            // localset receives 0 to 8, in the order of the switch cases.
            EscManager_.localset(langueage);
        }
        }

        // The hotspot sits 10 pixels right and 10 pixels down from the texture's top-left corner,
        // and ForceSoftware draws the cursor in software.
        Cursor.SetCursor(cursorTexture, new Vector2(10, 10), CursorMode.ForceSoftware);

        if (weaponbtn != null)
        {
            // Button 0 is always open, and button a opens when the saved key bossrush(a-1) is 1;
            // for example, button 3 needs bossrush2. Locked buttons keep the interactable state
            // they already had.
            for (int a = 0; a < 10; a++)
            {
                if (a == 0)
                {
                    weaponbtn.transform.GetChild(a).GetComponent<Button>().interactable = true;
                }
                else
                {
                    if (PlayerPrefs.GetInt("bossrush" + (a - 1).ToString()) == 1)
                    {
                        weaponbtn.transform.GetChild(a).GetComponent<Button>().interactable = true;
                    }
                }
            }
        }

        // Only a Start that finds a StartManager with firsttestnot false keeps the black intro,
        // and it sets the flag. Later loads, or loads with no StartManager, go straight to the
        // logo, the start button and both music sources.
        if (StartManager.Instance != null && StartManager.Instance.firsttestnot == false)
        {
            StartManager.Instance.firsttestnot = true;
        }
        else
        {
            if (Black != null)
            {
                Black.SetActive(false);
                logo.SetActive(true);
                btn.SetActive(true);
                bgm.GetComponent<AudioSource>().Play();
                bgm.transform.GetChild(0).GetComponent<AudioSource>().Play();
            }
        }

        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;

        if (display == true)
        {
            // Display mode also forces Tutorial to 0, so startbtn plays the story.
            PlayerPrefs.SetInt("Tutorial", 0);
        }
        
        AllButton();
    }
    /// <summary>
    /// FindObjectsOfTypeAll also returns inactive buttons, so hidden panels get the light-green
    /// selected colour too. Buttons named Castleheal or weapon, or carrying notcolorchage, keep
    /// their own colours.
    /// </summary>
    void AllButton() 
    { 
        foreach (Button button in Resources.FindObjectsOfTypeAll<Button>()) 
        { 
            if (button.name != "Castleheal" && button.name != "weapon" && button.GetComponent<notcolorchage>() == null) 
            { 
                ColorBlock cb = button.colors; 
                cb.selectedColor = new Color(0.4f, 1.0f, 0.4f, 1.0f); 
                button.colors = cb; 
            } 
        }
    }
    /// <summary>
    /// Both mode switches clear savetime and gameovercheck on StartManager, so neither carries over
    /// from an earlier run.
    /// </summary>
    public void eventmodOn()
    {
        StartManager.Instance.eventmod = true;
        StartManager.Instance.savetime = 0;
        StartManager.Instance.gameovercheck = false;
    }
    public void eventmodOff()
    {
        StartManager.Instance.eventmod = false;
        StartManager.Instance.savetime = 0;
        StartManager.Instance.gameovercheck = false;
        StartManager.Instance.selectweapon = false;
    }
    private void Update()
    {
        // The gamepad is checked first, so if the pad and the keyboard both report input in one
        // frame, the cursor stays hidden.
        if(Gamepad.current != null && Gamepad.current.wasUpdatedThisFrame == true)
        {
            Cursor.visible = false;
        }
        else if(Keyboard.current != null && Keyboard.current.wasUpdatedThisFrame == true)
        {
            Cursor.visible = true;
        }
        
        if(UnityEngine.Input.GetKeyDown(KeyCode.Alpha0) && display == true)
        {
            eventbtn.SetActive(!eventbtn.activeSelf);
        }

    }

    public void ingameGo()
    {
        nextScean("Ingame");
        
        Time.timeScale = 1;
    }

    public void firstcheck()
    {
        PlayerPrefs.SetInt("Tutorial", 0);
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            ingameGo();
        }
        else
        {
            powerupui.SetActive(true);
        }
    }

    /// <summary>
    /// In charselect, charcount 0 picks the lunaui portrait and any other value picks solarui.
    /// </summary>
    public void selectChar(int i)
    {
        
        charmanager.Instance.charcount = i;
        selectbtn.interactable = true;

    }

    /// <summary>
    /// With Tutorial 0 the weapon screen is skipped and the character's closing story panel plays
    /// instead.
    /// </summary>
    public void weaponuion()
    {
        if(PlayerPrefs.GetInt("Tutorial") == 0)
        {
            charselect();
        }
        else
        {
            weaponselectui.SetActive(true);
        }
        
    }
    /// <summary>
    /// Fades the story background to black, instantly if it is already black, then shows panel 4
    /// with the chosen character's portrait. Setting storycount to 5 means the next story() call
    /// runs the zoom-and-load step.
    /// </summary>
    public void charselect()
    {
        
        storyui.gameObject.SetActive(true);
        storycount = 5;

        storying = true;

        storyui.GetComponent<Image>().DOColor(Color.black, storyui.GetComponent<Image>().color == Color.black ? 0f : 1.5f)
            .OnComplete(() =>
            {
                storying = false;

                if (charmanager.Instance.charcount == 0)
                {
                    storyui.transform.GetChild(4).GetChild(0).GetComponent<Image>().sprite = lunaui;
                }
                else
                {
                    storyui.transform.GetChild(4).GetChild(0).GetComponent<Image>().sprite = solarui;
                }

                storyui.transform.GetChild(4).gameObject.SetActive(true);
                storyui.transform.GetChild(4).GetChild(0).GetComponent<Image>().DOColor(Color.white, 1.5f);
                storyui.transform.GetChild(4).GetChild(1).GetComponent<TextMeshProUGUI>().DOColor(Color.white, 1.5f).OnComplete(() =>
                {
                    storycount = 5;
                    storying = false;
                });
            });
    }

    /// <summary>
    /// Each call advances one panel. From 0 it fades the background to black and shows panel 0
    /// (count 1). Counts 1 to 3 fade out panel count-1 and fade in panel count (count ends at 4).
    /// Count 4 fades out panel 3 and opens charui. Count 5, set by charselect, runs the closing
    /// zoom.
    /// </summary>
    public void story()
    {
        // The panel is activated on every call so the first call from startbtn makes it visible.
        storyui.gameObject.SetActive(true);
        if (storying == false)
        {
            storying = true;
            if (storycount > 0)
            {
                if(storycount == 1)
                {
                    // The skip button appears once the first panel is up.
                    skipbtn.SetActive(true);
                }
                // This step leaves storying set; charselect clears it after the player picks a
                // character.
                if (storycount == 4)
                {
                    storyui.transform.GetChild(storycount - 1).GetChild(0).GetComponent<Image>().DOColor(Color.clear, 0.5f);
                    storyui.transform.GetChild(storycount - 1).GetChild(1).GetComponent<TextMeshProUGUI>().DOColor(Color.clear, 0.5f)
                        .OnComplete(() =>
                        {
                            charui.SetActive(true);
                            skipbtn.SetActive(false);
                        });
                }
                else if (storycount == 5)
                {
                    // The white overlay fades in after a 0.7 s delay while panel 4's image grows
                    // to 1.4x over 2.2 s. The scene loads when the zoom ends, and storying stays
                    // set so further clicks do nothing.
                    white.gameObject.SetActive(true);
                    white.DOColor(Color.white, 1f).SetDelay(0.7f);
                    storyui.transform.GetChild(4).GetChild(0).DOScale(1.4f, 2.2f).OnComplete(() =>
                    {
                        nextScean("Ingame");
                    });
                }
                else
                {
                    storyui.transform.GetChild(storycount - 1).GetChild(0).GetComponent<Image>().DOColor(Color.clear, 0.5f);
                    storyui.transform.GetChild(storycount - 1).GetChild(1).GetComponent<TextMeshProUGUI>().DOColor(Color.clear, 0.5f)
                        .OnComplete(() =>
                        {
                            // The callback reads storycount when it runs. The counter only
                            // advances in the inner callback after this, so both indexes still
                            // refer to this step.
                            storyui.transform.GetChild(storycount - 1).gameObject.SetActive(false);
                            storyui.transform.GetChild(storycount).gameObject.SetActive(true);
                            storyui.transform.GetChild(storycount).GetChild(0).GetComponent<Image>().DOColor(Color.white, 1.5f);
                            storyui.transform.GetChild(storycount).GetChild(1).GetComponent<TextMeshProUGUI>().DOColor(Color.white, 1.5f).OnComplete(() =>
                            {
                                storying = false;
                                storycount += 1;
                            });
                        });
                }
            }
            else
            {
                storyui.GetComponent<Image>().DOColor(Color.black, 1.5f).OnComplete(() =>
                {
                    storyui.transform.GetChild(storycount).gameObject.SetActive(true);
                    storyui.transform.GetChild(storycount).GetChild(0).GetComponent<Image>().DOColor(Color.white, 1.5f);
                    storyui.transform.GetChild(storycount).GetChild(1).GetComponent<TextMeshProUGUI>().DOColor(Color.white, 1.5f).OnComplete(() =>
                    {
                        storycount += 1;
                        storying = false;
                    });
                });
            }   
        }
    }

    /// <summary>
    /// Uses the same step logic as story() on storyui_R, with two differences: count 4 moves from
    /// panel 3 to panel 4 as counts 1 to 3 do, and count 5 ends by resetting the replay instead of
    /// loading a scene.
    /// </summary>
    public void storyReplay()
    {
        if (storying_R == false)
        {
            storying_R = true;
            if (storycount_R > 0)
            {
                if (storycount_R == 1)
                {
                    skipbtn_R.SetActive(true);
                }
                if (storycount_R == 5)
                {
                    white_R.gameObject.SetActive(true);
                    white_R.DOColor(Color.white, 1f).SetDelay(0.7f);
                    storyui_R.transform.GetChild(4).GetChild(0).DOScale(1.4f, 2.2f).OnComplete(() =>
                    {
                        // The reset restores the counter, flag, overlay, panel 4 scale and image
                        // alpha, so the next replay starts again from panel 0.
                        storyui_R.transform.GetChild(storycount_R - 1).gameObject.SetActive(false);
                        storyui_R.SetActive(false);
                        storying_R = false;
                        storycount_R = 0;
                        storyui_R.SetActive(false);
                        skipbtn_R.SetActive(false);
                        white_R.gameObject.SetActive(false);
                        white_R.DOColor(Color.clear , 0);
                        storyui_R.transform.GetChild(4).GetChild(0).transform.localScale = Vector3.one;
                        storyui_R.transform.GetChild(4).GetChild(0).GetComponent<Image>().color = Color.clear;
                    });
                }
                else
                {
                    storyui_R.transform.GetChild(storycount_R - 1).GetChild(0).GetComponent<Image>().DOColor(Color.clear, 0.5f);
                    storyui_R.transform.GetChild(storycount_R - 1).GetChild(1).GetComponent<TextMeshProUGUI>().DOColor(Color.clear, 0.5f)
                        .OnComplete(() =>
                        {
                            storyui_R.transform.GetChild(storycount_R - 1).gameObject.SetActive(false);
                            storyui_R.transform.GetChild(storycount_R).gameObject.SetActive(true);
                            storyui_R.transform.GetChild(storycount_R).GetChild(0).GetComponent<Image>().DOColor(Color.white, 1.5f);
                            storyui_R.transform.GetChild(storycount_R).GetChild(1).GetComponent<TextMeshProUGUI>().DOColor(Color.white, 1.5f).OnComplete(() =>
                            {
                                storying_R = false;
                                storycount_R += 1;
                            });
                        });
                }
            }
            else
            {
                // The replay root is activated here because it is hidden at the end of each
                // replay.
                storyui_R.SetActive(true);
                storyui_R.GetComponent<Image>().DOColor(Color.black, 1.5f).OnComplete(() =>
                {
                    storyui_R.transform.GetChild(storycount_R).gameObject.SetActive(true);
                    storyui_R.transform.GetChild(storycount_R).GetChild(0).GetComponent<Image>().DOColor(Color.white, 1.5f);
                    storyui_R.transform.GetChild(storycount_R).GetChild(1).GetComponent<TextMeshProUGUI>().DOColor(Color.white, 1.5f).OnComplete(() =>
                    {
                        storycount_R += 1;
                        storying_R = false;
                    });
                });
            }
        }
    }
    /// <summary>
    /// With Tutorial 0 the story plays. Otherwise the power-up screen opens, along with the
    /// tutorial prompt until tutostart() has stored tutostart_ as 1.
    /// </summary>
    public void startbtn()
    {
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            story();
        }
        else
        {
            powerupui.SetActive(true);
            if (PlayerPrefs.GetInt("tutostart_") == 0)
            {
                tutostartobj.SetActive(true);
            }
        }
    }

    public void skipstory()
    {
        // The story's running tweens stop, so no finished fade later shows a panel or counts past
        // the last one; every panel is hidden.
        foreach (Graphic g in storyui.GetComponentsInChildren<Graphic>(true)) g.DOKill();
        for(int a = 0; a<storyui.transform.childCount; a++)
        {
            storyui.transform.GetChild(a).gameObject.SetActive(false);
        }
        // Ends on the character screen, as story() does after panel 3; charselect later sets the
        // counter to 5 for the closing step.
        charui.SetActive(true);
        skipbtn.SetActive(false);
    }
    public void skipstory_R()
    {
        // The replay's running tweens stop (their callbacks read the counter), every panel is
        // hidden, counter and lock are reset so the next replay starts from panel 0, and the
        // overlay, scale and colour are undone as the zoom's end does.
        foreach (Graphic g in storyui_R.GetComponentsInChildren<Graphic>(true)) g.DOKill();
        white_R.DOKill();
        storyui_R.transform.GetChild(4).GetChild(0).DOKill();
        for (int a = 0; a < storyui_R.transform.childCount; a++)
        {
            storyui_R.transform.GetChild(a).gameObject.SetActive(false);
        }
        storying_R = false;
        storycount_R = 0;
        storyui_R.SetActive(false);
        skipbtn_R.SetActive(false);
        white_R.gameObject.SetActive(false);
        white_R.color = Color.clear;
        storyui_R.transform.GetChild(4).GetChild(0).localScale = Vector3.one;
        storyui_R.transform.GetChild(4).GetChild(0).GetComponent<Image>().color = Color.clear;
    }
}
