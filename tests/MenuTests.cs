/*
 * Drives the title menu, the ending and the in-game field through the test engine to check menu
 * behaviour: window mode, language cycling, the credits and the return to the title, tips, hover
 * helpers, UI effects that run on unscaled time, the shop's music fade, and how Escape and the
 * inventory set Time.timeScale. Title tests build their menu with TitleTests.Title and press
 * buttons by object name through Click. In-game tests build the field with Fixtures in the order
 * Build, Start, Field. Many tests set Time.timeScale to 0 so that they can show an effect still
 * advancing on unscaled time.
 */
using System.Linq;
using Febucci.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The pause and settings menu, the ending, tips and the small UI helpers.
public class MenuTests : EngineTest
{
    /// <summary>
    /// Finds the button by its GameObject name and presses it, returning TitleTests.Click's result.
    /// </summary>
    static bool Click(string name) => TitleTests.Click(name);

    /// <summary>
    /// Gives a bare UI root with RectTransform and Canvas; later tests read its childCount and the
    /// Canvas rebuild counter.
    /// </summary>
    static Transform Canvas() => new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;

    [Fact]
    public void SettingsSwitchTheWindowModeAndEscapeClosesThem()
    {
        Mainmanager main = TitleTests.Title();
        GameObject wincheck = main.EscManager_.wincheck;
        // wincheck stays hidden until the mode changes. The first Window press expects windowed
        // mode at 1280 wide and shows wincheck. The second press goes back to exclusive fullscreen
        // at 1920 and hides it again.
        Click("Options");
        Assert.False(wincheck.activeSelf);
        Click("Window");
        Assert.False(Screen.fullScreen);
        Assert.Equal(1280, Screen.width);
        Assert.True(wincheck.activeSelf);
        Click("Window");
        Assert.Equal(FullScreenMode.ExclusiveFullScreen, Screen.fullScreenMode);
        Assert.Equal(1920, Screen.width);
        Assert.False(wincheck.activeSelf);

        // The key press is only read during a frame, so one Step must follow before the settings
        // panel is checked as closed.
        Engine.Press(KeyCode.Escape);
        Engine.Step();
        Assert.False(main.EscManager_.setting.activeSelf);
        // Quit only raises the engine's quit request, which is read back through
        // Engine.QuitRequested.
        Click("Quit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LanguageButtonsWrapAroundAndRelabelEveryText()
    {
        // The label starts with the zh-Hans text. Because localcount 8 is saved before the title
        // starts, the es string must replace that text during startup.
        Engine.AddString("MyTable", "start", "es", "Empezar");
        Engine.AddString("MyTable", "start", "zh-Hans", "开始");
        PlayerPrefs.SetInt("localcount", 8);
        TextMeshProUGUI label = TitleScene.Txt("StartLabel", null, "开始");   // in the scene as made, in the first locale
        Mainmanager main = TitleTests.Title();
        Assert.Equal("Empezar", label.text);   // the saved language relabels it at start
        Click("Options");

        // From index 8, LanguagePlus wraps to 0, so 8 is the last locale: the saved pref reads 0
        // and the text turns to zh-Hans. LanguageMinus from 0 wraps back to 8 and selects es
        // again.
        Click("LanguagePlus");
        Assert.Equal("开始", label.text);
        Assert.Equal("Chinese (Simplified)", main.EscManager_.localtext.text);
        Assert.Equal(0, PlayerPrefs.GetInt("localcount"));
        Click("LanguageMinus");
        Assert.Equal("Empezar", label.text);
        Assert.Equal(8, main.EscManager_.localcount);
        Assert.Equal("es", LocalizationSettings.SelectedLocale.Identifier.Code);
    }

    [Fact]
    public void EndingGoesBackToTheTitleUnpausedAndRunsTheCredits()
    {
        // Registering Main lets Gomain load a title scene built by TitleScene.Build, which the
        // final FindObjectOfType<Mainmanager> assert relies on.
        Engine.RegisterScene("Main", () => TitleScene.Build());
        Transform canvas = Canvas();
        var ending = new GameObject("Ending").AddComponent<Ending>();
        // Three credit animators. Go_two is expected to fire Go on index 1 only, leaving index 0
        // untouched.
        ending.anim = Enumerable.Range(0, 3).Select(i => new GameObject("Credits" + i).AddComponent<Animator>()).ToArray();
        TitleScene.Btn("Two", canvas, ending.Go_two);
        TitleScene.Btn("ToMain", canvas, ending.Gomain);
        Engine.Step();

        Click("Two");
        Assert.Equal("Go", ending.anim[1].lastTrigger);
        Assert.Null(ending.anim[0].lastTrigger);
        // Time is stopped before leaving so the test can show that Gomain sets timeScale back to
        // 1.
        Time.timeScale = 0;
        Click("ToMain");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Object.FindObjectOfType<Mainmanager>());
    }

    [Fact]
    public void TipsShowARandomTipInTheChosenLanguage()
    {
        Engine.AddString("MyTable", "tip0", "fr", "Astuce A");
        Engine.AddString("MyTable", "tip1", "fr", "Astuce B");
        // Index 3 selects the fr locale here, so the tip must be shown from the fr strings added
        // above.
        PlayerPrefs.SetInt("localcount", 3);
        Mainmanager main = TitleTests.Title();
        TextMeshProUGUI text = TitleScene.Txt("Tip", main.transform, "");
        // The object is inactive while Tips is added and its keys are set. It is activated only
        // afterwards, when a tip is expected to be picked.
        text.gameObject.SetActive(false);
        text.gameObject.AddComponent<Tips>().tiptext = new[] { "tip0", "tip1" };

        text.gameObject.SetActive(true);
        // Either key may be drawn, so the assert only checks membership.
        Assert.Contains(text.text, new[] { "Astuce A", "Astuce B" });
    }

    [Fact]
    public void HoverHelpersShowPanelsAnimateLabelsAndTriggerImages()
    {
        Transform canvas = Canvas();
        GameObject card = TitleScene.Obj("Card", canvas);
        // exuion shows its ui panel on pointer enter or select and hides it on pointer exit or
        // deselect; both paths are checked below.
        var ex = card.AddComponent<exuion>();
        ex.ui = TitleScene.Obj("Info", canvas, false);
        TextMeshProUGUI label = TitleScene.Txt("Label", card.transform, "Go");
        // On hover btntextanim wraps the label in bouneceone tags (the tag name as the code spells
        // it) and all letters must be shown at once.
        card.AddComponent<btntextanim>().tmpanim = label.gameObject.AddComponent<TextAnimator_TMP>();
        GameObject risk = TitleScene.Obj("Risk", canvas);
        risk.AddComponent<Animator>();
        risk.AddComponent<riskimg>();
        Engine.Step();

        Engine.PointerEnter(card);
        Assert.True(ex.ui.activeSelf);
        Assert.Equal("{bouneceone}Go{/bouneceone}", label.text);
        Assert.True(label.GetComponent<TextAnimator_TMP>().allLettersShown);
        Engine.PointerExit(card);
        Assert.False(ex.ui.activeSelf);
        Engine.Select(card);
        Assert.True(ex.ui.activeSelf);
        Engine.Deselect();
        Assert.False(ex.ui.activeSelf);

        Engine.PointerEnter(risk);
        Engine.PointerExit(risk);
        // riskimg fires On when the pointer enters and Off when it leaves, in that order.
        Assert.Equal(new[] { "On", "Off" }, risk.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void LockEffectRunsOnUnscaledTimeAndUIFixRebuildsTheCanvasAFrameLater()
    {
        Transform canvas = Canvas();
        Image lockImage = TitleScene.Img("Lock", canvas);
        // The material is kept as shared so the asserts can show that uilockeff writes
        // _UnscaledTime only onto the image's own material. The GameObject itself is not
        // duplicated.
        Material shared = lockImage.material = new Material();
        lockImage.gameObject.AddComponent<uilockeff>();
        Time.timeScale = 0;
        // With timeScale 0, one unscaled second must still move the shader value to
        // Time.unscaledTime, to 3 decimals.
        Engine.Run(1f);
        Assert.Equal(Time.unscaledTime, lockImage.material.GetFloat("_UnscaledTime"), 3);
        Assert.Equal(0, shared.GetFloat("_UnscaledTime"));   // on its own copy, no copy of the object
        Assert.Null(GameObject.Find("Lock(Clone)"));

        // Baseline read before UIFix exists, so that only its own rebuild is counted.
        int rebuilds = canvas.GetComponent<Canvas>().rebuilds;
        GameObject fix = TitleScene.Obj("Panel", canvas, false);
        fix.AddComponent<UIFix>();
        // Enabling the panel must not rebuild at once. After one Step the count rises by exactly
        // one and the canvas is left enabled.
        fix.SetActive(true);
        Assert.Equal(rebuilds, canvas.GetComponent<Canvas>().rebuilds);
        Engine.Step();
        Assert.Equal(rebuilds + 1, canvas.GetComponent<Canvas>().rebuilds);
        Assert.True(canvas.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void SparkleTrailFollowsAMovingElementFromAPool()
    {
        Transform canvas = Canvas();
        GameObject prefab = Engine.NewPrefab("Sparkle");
        prefab.AddComponent<Image>();
        // The cursor stays inactive while particlePrefab is wired, so the trail has its prefab
        // before it first runs.
        GameObject cursor = TitleScene.Obj("Cursor", canvas, false);
        var trail = cursor.AddComponent<uipartcle>();
        Wire(trail, "particlePrefab", prefab.GetComponent<Image>());
        cursor.SetActive(true);
        // With time stopped and the cursor still for two frames, no sparkle appears and the canvas
        // holds only the cursor.
        Time.timeScale = 0;
        Engine.Step(2);
        Assert.Equal(1, canvas.childCount); // still: no sparkles

        // Each pass moves the cursor 20 units and expects 1 to 3 live sparkles. One unscaled
        // second later all of them are inactive again. After five passes the canvas still holds at
        // most 3 sparkles rather than up to 15, which shows pooled objects are reused.
        for (int i = 1; i <= 5; i++)
        {
            ((RectTransform)cursor.transform).anchoredPosition = new Vector2(20 * i, 0);
            Engine.Step();
            var live = canvas.GetComponentsInChildren<Image>().Where(s => s.gameObject != cursor).ToArray();
            Assert.InRange(live.Length, 1, 3);
            Engine.Run(1f); // they fade on unscaled time and go back to the pool
            Assert.All(live, s => Assert.False(s.gameObject.activeSelf));
        }
        Assert.InRange(canvas.childCount - 1, 1, 3);
    }

    [Fact]
    public void TheShopsMusicFadesInWhileTimeIsStopped()
    {
        Fixtures.Build();
        Fixtures.Start();
        Fixtures.Field();
        IngameScene.Game.storeOn();   // the wave's end brings the shop's music
        Time.timeScale = 0;   // the shop's pause
        AudioSource bgm = IngameScene.Sound.bgmSource;
        // All on unscaled time: at 0.75 s the volume is between 0.1 and 0.9; by 2.25 s the store
        // clip is playing; by 3.25 s the volume is back at 1.
        Engine.Run(0.75f);
        Assert.InRange(bgm.volume, 0.1f, 0.9f);   // the old music fading out
        Engine.Run(1.5f);
        Assert.True(bgm.isPlaying && bgm.clip == IngameScene.Game.StoreBgm);
        Engine.Run(1f);
        Assert.Equal(1f, bgm.volume);
    }

    // In game with the shop closed: the pause menu alone decides the time.
    static GameManager Playing()
    {
        // Build, Start and Field in this order leave a running field with GameManager reachable as
        // IngameScene.Game.
        Fixtures.Build();
        Fixtures.Start();
        Fixtures.Field();
        return IngameScene.Game;
    }

    /// <summary>
    /// Presses a key and steps one frame so the press is handled before the caller asserts. It is
    /// also used with JoystickButton7 and I.
    /// </summary>
    static void Escape(KeyCode key = KeyCode.Escape)
    {
        Engine.Press(key);
        Engine.Step();
    }

    [Fact]
    public void EscapePausesInGameAndClosingReselectsAControl()
    {
        GameManager game = Playing();
        Button next = TitleScene.Btn("Next", IngameScene.Root, null);
        // AnyKeyThisSelect on Next is expected to make it the selected object once the pause menu
        // closes.
        next.gameObject.AddComponent<AnyKeyThisSelect>();

        Escape();
        Assert.True(IngameScene.Esc.Escui.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // The joystick's button 7 closes the menu as Escape does, giving timeScale 1 back.
        Escape(KeyCode.JoystickButton7);
        Assert.False(IngameScene.Esc.Escui.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Same(next.gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void ClosingThePauseMenuKeepsTimeStoppedUnderAnOpenScreen()
    {
        GameManager game = Playing();
        // Each screen is opened alone with the pause menu opened and closed on top of it. Time
        // must stay at 0 while the screen is up, and the screen is closed before the next pass.
        foreach (GameObject screen in new[] { IngameScene.Store.gameObject, IngameScene.Store.Unit_board, game.riskui, game.GameoverUI, game.Tuto_boss })
        {
            screen.SetActive(true);
            IngameScene.Esc.nowTuto = screen == IngameScene.Store.Unit_board;   // out of the tutorial, Escape leaves the board
            Escape();
            Escape();
            Assert.False(IngameScene.Esc.Escui.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            screen.SetActive(false);
        }
        IngameScene.Tutorial.levelCount = 2; // the tutorial's second step gets back the time the menu found
        Escape();
        Escape();
        Assert.Equal(0f, Time.timeScale);   // found stopped, as once the dash target froze it
        Time.timeScale = 1;   // short of the target
        Escape();
        Escape();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapeWithTheInventoryOpenPressesItsWayOut()
    {
        GameManager game = Playing();
        Unit_Board board = IngameScene.Board;
        Escape(KeyCode.I);
        Assert.True(game.inven.activeSelf && board.Game_Go.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Escape();   // back to the field
        Assert.False(game.inven.activeSelf || IngameScene.Esc.Escui.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // With the shop open and time stopped, the inventory shows Store_Go instead. One Step
        // after activation lets the board switch buttons, and Escape returns to the shop with time
        // still at 0.
        IngameScene.Store.gameObject.SetActive(true);
        Time.timeScale = 0;
        game.inven.SetActive(true);
        Engine.Step();
        Assert.True(board.Store_Go.activeSelf);
        Escape();   // back to the shop, time still stopped
        Assert.False(game.inven.activeSelf || IngameScene.Esc.Escui.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }
}
