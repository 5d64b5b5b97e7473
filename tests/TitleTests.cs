/*
 * Checks the title scene: stage unlocks read from saved boss-rush clears, display-mode setup, the
 * intro on first and later loads, the story and character pick that lead into the game, boss-rush
 * stage choice, the event-mode key, the story replay, and pointer visibility by input device. Most
 * tests start from the helper that builds the title past its intro. They then click buttons by
 * name through the helper that also lets three seconds pass, so each fade or tween ends before the
 * next check. Panels and stage marks are checked by index among the children of their containers.
 */
using System.Linq;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

public class TitleTests : EngineTest
{
    /// <summary>
    /// The button on the i-th child of the stage container.
    /// </summary>
    static Button Stage(Mainmanager main, int i) => main.weaponbtn.transform.GetChild(i).GetComponent<Button>();

    // The title after its intro has ended (the intro animation shows the buttons).
    internal static Mainmanager Title(bool display = false)
    {
        Mainmanager main = TitleScene.Build(display);
        // An empty Ingame scene lets a chosen start load it without building anything.
        Engine.RegisterScene("Ingame", () => { });
        Engine.Step();
        // Shows the buttons as the end of the intro would, without waiting for it.
        main.btn.SetActive(true);
        return main;
    }

    // Clicks a button by name as a user, then lets 3 s pass; false when it can't be clicked.
    internal static bool Click(string name)
    {
        // Finds the first button in the scene with that name, or none; the click result is
        // returned after the three seconds have run.
        bool clicked = Engine.Click(Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name));
        Engine.Run(3f);
        return clicked;
    }

    /// <summary>
    /// Whether the container's child at that index is active.
    /// </summary>
    static bool Shown(GameObject story, int panel) => story.transform.GetChild(panel).gameObject.activeSelf;

    [Fact]
    public void StartUnlocksStagesAfterSavedBossRushClears()
    {
        // A saved clear of rush 2: stage 3 opens along with stage 0, while stages 1 and 2 stay
        // closed.
        PlayerPrefs.SetInt("bossrush2", 1);
        Mainmanager main = TitleScene.Build();
        Engine.Step();

        Assert.True(Stage(main, 0).interactable);
        Assert.True(Stage(main, 3).interactable);
        Assert.False(Stage(main, 1).interactable);
        Assert.False(Stage(main, 2).interactable);
        // first load: the intro plays; buttons are green when selected except the excepted ones
        Assert.True(main.Black.activeSelf);
        Assert.False(main.btn.activeSelf);
        // Light green (0.4, 1, 0.4) is the selected tint on the first stage button.
        Assert.Equal(new Color(0.4f, 1f, 0.4f, 1f), Stage(main, 0).colors.selectedColor);
    }

    [Fact]
    public void DisplayModeWipesPrefsAndPicksTheSystemLanguage()
    {
        PlayerPrefs.SetInt("bossrush0", 1);
        Engine.SetSystemLanguage(SystemLanguage.Korean);
        // Display mode wipes the saved clear, so stage 1 stays closed; it also sets the language
        // count to 6 and takes Korean from the system language.
        Mainmanager main = TitleScene.Build(display: true);
        Engine.Step();

        Assert.Equal(6, main.EscManager_.localcount);
        Assert.Equal(6, PlayerPrefs.GetInt("localcount"));
        Assert.Equal("ko", LocalizationSettings.SelectedLocale.Identifier.Code);
        Assert.False(Stage(main, 1).interactable);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
    }

    [Fact]
    public void LaterLoadsSkipTheIntro()
    {
        Mainmanager main = TitleScene.Build();
        Engine.Step();
        // Loading Main builds a second title, so the checks read the newest manager.
        Engine.RegisterScene("Main", () => TitleScene.Build());
        main.nextScean("Main");
        Engine.Step(2);

        main = Object.FindObjectOfType<Mainmanager>();
        Assert.False(main.Black.activeSelf);
        Assert.True(main.logo.activeSelf && main.btn.activeSelf);
        Assert.True(main.bgm.GetComponent<AudioSource>().isPlaying);
        // Only one StartManager remains after the reload.
        Assert.Single(Object.FindObjectsOfType<StartManager>());
    }

    [Fact]
    public void StartPlaysTheStoryThenTheChosenCharacterLoadsTheGame()
    {
        Mainmanager main = Title();
        Assert.True(Click("Start"));
        Assert.True(Shown(main.storyui, 0));
        // Story clicks walk through panels 1 to 3, each showing its panel and hiding the one
        // before.
        for (int i = 1; i < 4; i++)
        {
            Assert.True(Click("Story"));
            Assert.True(Shown(main.storyui, i) && !Shown(main.storyui, i - 1));
        }
        Assert.True(main.skipbtn.activeSelf);
        // A fourth story click leaves the panels for the character choice and hides the skip
        // button.
        Click("Story");
        Assert.True(main.charui.activeSelf);
        Assert.False(main.skipbtn.activeSelf);

        Click("Solar");
        Click("CharNext");
        Assert.True(Shown(main.storyui, 4));
        // Panel 4 shows the picture of the chosen character.
        Assert.Same(main.solarui, main.storyui.transform.GetChild(4).GetChild(0).GetComponent<Image>().sprite);
        Click("Story");
        Assert.Equal("Ingame", SceneManager.GetActiveScene().name);
        Assert.Equal(1, charmanager.Instance.charcount);
    }

    [Fact]
    public void SkipGoesFromTheStoryToTheCharacterPanel()
    {
        Mainmanager main = Title();
        Click("Start");
        Click("Story");
        Assert.True(Click("StorySkip"));
        Assert.True(main.charui.activeSelf);
        Assert.False(main.skipbtn.activeSelf || Shown(main.storyui, 0) || Shown(main.storyui, 1));
    }

    [Fact]
    public void StartWithTheTutorialDoneOpensThePowerUpsInstead()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        Mainmanager main = Title();
        Click("Start");
        // With the tutorial saved as done, Start opens the power-ups and the tutorial-start object
        // instead of the story.
        Assert.True(main.powerupui.activeSelf && main.tutostartobj.activeSelf);
        Assert.False(main.storyui.activeSelf);

        main.powerupui.SetActive(false);
        main.tutostartobj.SetActive(false);
        // After tutostart, a second Start shows the power-ups only.
        main.tutostart();
        Click("Start");
        Assert.True(main.powerupui.activeSelf);
        Assert.False(main.tutostartobj.activeSelf);
    }

    [Fact]
    public void CardsHighlightOnHoverAndAClickLocksTheChoice()
    {
        Mainmanager main = Title();
        main.charui.SetActive(true);
        var luna = main.charui.GetComponentsInChildren<thisSelectChar>().First(c => c.thisluna);
        thisSelectChar solar = luna.otherchar;

        // Hovering Luna lights her card and darkens Solar's, shrinking it to 0.7; leaving restores
        // both within a second.
        Engine.PointerEnter(luna.gameObject);
        Engine.Run(1f);
        Assert.Equal(Color.white, luna.Char.color);
        Assert.Equal(Color.black, solar.Char.color);
        Assert.Equal(0.7f, solar.Char.transform.localScale.x, 3);
        Engine.PointerExit(luna.gameObject);
        Engine.Run(1f);
        Assert.Equal(Color.black, luna.Char.color);
        Assert.Equal(1f, solar.Char.transform.localScale.x, 3);

        Click("Solar");
        Assert.True(solar.select && main.selectbtn.interactable);
        Assert.Equal(1, charmanager.Instance.charcount);
        // With Solar locked in, hovering Luna no longer lights her card.
        Engine.PointerEnter(luna.gameObject);
        Engine.Run(1f);
        Assert.Equal(Color.black, luna.Char.color); // the locked card keeps the highlight
        // A second click on the chosen card releases the choice and disables the select button.
        Click("Solar");
        Assert.False(solar.select || main.selectbtn.interactable);
    }

    [Fact]
    public void BossRushMarksOneOpenStageAndGoesToIt()
    {
        PlayerPrefs.SetInt("bossrush0", 1);
        Mainmanager main = Title();
        Click("BossRush");
        // The rush 0 clear opens stage 1 only, so the stage 2 button can't be clicked.
        Assert.False(Click("Stage2"));
        Click("Stage1");
        // Picking stage 0 after stage 1 moves the mark, so only one stage's fourth child stays on.
        Click("Stage0");
        Assert.True(main.weaponbtn.transform.GetChild(0).GetChild(3).gameObject.activeSelf);
        Assert.False(main.weaponbtn.transform.GetChild(1).GetChild(3).gameObject.activeSelf);
        Assert.True(StartManager.Instance.selectweapon && main.rushselectgo.interactable);

        Click("RushCancel");
        Assert.False(StartManager.Instance.selectweapon || main.rushselectgo.interactable);
        Assert.False(main.weaponbtn.transform.GetChild(0).GetChild(3).gameObject.activeSelf);

        Click("Stage1");
        // Time is stopped here to check that going to the rush starts it again.
        Time.timeScale = 0;
        Click("RushGo");
        Assert.Equal("Ingame", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, StartManager.Instance.stage);
    }

    [Fact]
    public void KeyZeroShowsTheEventModeButtonOnlyOnDisplays()
    {
        Mainmanager main = Title(display: true);
        // A save time other than zero, so the event mode's reset to 0 can be seen.
        StartManager.Instance.savetime = 42;
        Engine.Press(KeyCode.Alpha0);
        Engine.Step();
        Assert.True(Click("EventMode"));
        Assert.True(StartManager.Instance.eventmod);
        Assert.Equal(0, StartManager.Instance.savetime);
        main.eventmodOff();
        Assert.False(StartManager.Instance.eventmod);
        // Pressing 0 again leaves the button hidden.
        Engine.Press(KeyCode.Alpha0);
        Engine.Step();
        Assert.False(main.eventbtn.activeSelf);

        // Outside display mode the key shows nothing.
        main.display = false;
        Engine.Press(KeyCode.Alpha0);
        Engine.Step();
        Assert.False(main.eventbtn.activeSelf);
    }

    [Fact]
    public void StoryReplayPlaysTheFivePanelsAndStartsOverNextTime()
    {
        Mainmanager main = Title();
        Click("StoryReplay");
        // Four more clicks reach panel 4, where the skip button appears.
        for (int i = 1; i < 5; i++) Click("StoryR");
        Assert.True(Shown(main.storyui_R, 4) && main.skipbtn_R.activeSelf);
        Click("StoryR");
        Assert.False(main.storyui_R.activeSelf || main.skipbtn_R.activeSelf || Shown(main.storyui_R, 4));
        // The zoomed last panel is back at scale one once the replay ends.
        Assert.Equal(Vector3.one, main.storyui_R.transform.GetChild(4).GetChild(0).localScale);

        Click("StoryReplay");
        Assert.True(Shown(main.storyui_R, 0));
        // Panel 0's text is back at full white, so a replay after a full run starts unfaded.
        Assert.Equal(Color.white, main.storyui_R.transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().color);
        Click("StoryR");
        Assert.True(Click("StorySkipR"));
        Assert.False(main.storyui_R.activeSelf || main.skipbtn_R.activeSelf);
        Click("StoryReplay");   // after a skip the replay starts over
        Assert.True(main.storyui_R.activeSelf && Shown(main.storyui_R, 0));
    }

    [Fact]
    public void ASkipMidFadeStopsTheReplaysTweensAndUndoesTheZoom()
    {
        Mainmanager main = Title();
        // The replay container's own button advances without the three-second wait of the name
        // helper, so the skips land mid-tween.
        Button next = main.storyui_R.GetComponent<Button>();
        Click("StoryReplay");
        Engine.Click(next);   // panel 0 fading out
        Engine.Run(0.2f);
        Click("StorySkipR");
        Click("StoryReplay");
        Engine.Click(next);   // panel 1 fading in
        Engine.Run(1);
        Click("StorySkipR");
        Click("StoryReplay");
        // Only panel 0 shows after two interrupted replays, so no tween left from the skipped
        // fades changed the panels.
        Assert.True(Shown(main.storyui_R, 0) && !Shown(main.storyui_R, 1));

        for (int i = 1; i < 5; i++) Click("StoryR");
        Engine.Click(next);   // the last panel zooming
        Engine.Run(1);
        Click("StorySkipR");
        // Skipping during the zoom hides the white overlay and resets the last panel's scale.
        Assert.False(main.white_R.gameObject.activeSelf);
        Assert.Equal(Vector3.one, main.storyui_R.transform.GetChild(4).GetChild(0).localScale);
    }

    [Fact]
    public void AGamepadHidesThePointerAndTheKeyboardShowsIt()
    {
        TitleScene.Build();
        Engine.ConnectGamepad(true);
        // A gamepad button pressed with a pad connected hides the pointer; a key pressed after
        // disconnecting shows it again.
        Engine.Press(KeyCode.JoystickButton0);
        Engine.Step();
        Assert.False(Cursor.visible);
        Engine.ConnectGamepad(false);
        Engine.Press(KeyCode.Space);
        Engine.Step();
        Assert.True(Cursor.visible);
    }
}
