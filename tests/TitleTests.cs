using System.Linq;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

public class TitleTests : EngineTest
{
    static Button Stage(Mainmanager main, int i) => main.weaponbtn.transform.GetChild(i).GetComponent<Button>();

    [Fact]
    public void StartUnlocksStagesAfterSavedBossRushClears()
    {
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
        Assert.Equal(new Color(0.4f, 1f, 0.4f, 1f), Stage(main, 0).colors.selectedColor);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DisplayModeWipesPrefsAndPicksTheSystemLanguage()
    {
        PlayerPrefs.SetInt("bossrush0", 1);
        Engine.SetSystemLanguage(SystemLanguage.Korean);
        Mainmanager main = TitleScene.Build(display: true);
        Engine.Step();

        Assert.Equal(6, main.EscManager_.localcount);
        Assert.Equal(6, PlayerPrefs.GetInt("localcount"));
        Assert.Equal("ko", LocalizationSettings.SelectedLocale.Identifier.Code);
        Assert.False(Stage(main, 1).interactable);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
    }

    [Fact]
    public void AnUnlistedSystemLanguageFallsBackToEnglish()
    {
        Engine.SetSystemLanguage(SystemLanguage.Thai);
        Mainmanager main = TitleScene.Build(display: true);
        Engine.Step();

        Assert.Equal(2, main.EscManager_.localcount);
    }

    [Fact]
    public void LaterLoadsSkipTheIntro()
    {
        Mainmanager main = TitleScene.Build();
        Engine.Step();
        Engine.RegisterScene("Main", () => TitleScene.Build());
        main.nextScean("Main");
        Engine.Step(2);

        main = Object.FindObjectOfType<Mainmanager>();
        Assert.False(main.Black.activeSelf);
        Assert.True(main.logo.activeSelf && main.btn.activeSelf);
        Assert.True(main.bgm.GetComponent<AudioSource>().isPlaying);
        Assert.Single(Object.FindObjectsOfType<StartManager>());
    }
}
