/*
 * Drives GameManager's wave loop through the engine harness. Fixtures.Build picks the stage,
 * Fixtures.Waves fills the wave sheet, and fields such as wave_count are set. Only then does
 * Fixtures.Start wake the scene, so start-up reads those values. Tests then click buttons, press
 * keys or call GameManager methods directly and advance simulated time. They check spawns,
 * rewards, shop and time scale, cutscenes and their skip, scene loads and the camera. PlayerPrefs
 * keys such as Stage0 and Boss0 mark a cutscene as seen, which decides whether it can be skipped.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

// The wave loop: start-up, a wave's spawns, the shop after a cleared field, cutscenes and their skip, game over, hotkeys.
public class WaveTests : EngineTest
{
    /// <summary>
    /// Shorthand for the scene's GameManager, read anew at each use because every test builds a new
    /// scene.
    /// </summary>
    static GameManager G => IngameScene.Game;

    // The scene at a wave, woken with the shop open as the game starts it.
    static void Scene(int stage = 0, int wave = 0)
    {
        Fixtures.Build(stage);
        Fixtures.Waves();
        // Set between Waves and Start, since Start reads wave_count when the scene wakes.
        G.wave_count = wave;
        Fixtures.Start();
    }

    [Fact]
    public void StartupReadsTheStageTheModeAndTheSheets()
    {
        Fixtures.Build(2);
        // selectweapon is set before Start so start-up takes the boss-rush branch.
        StartManager.Instance.selectweapon = true; // boss rush
        Fixtures.Waves();
        // The stage name key is registered in the zh-Hans table so StageName shows the translated
        // text.
        Engine.AddString("MyTable", "기괴한 문", "zh-Hans", "Weird gate");
        Fixtures.Start();

        // Of the ten maps, only stage 2's is active.
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => G.Maps[i].activeSelf));
        // Boss rush starts at wave_count 4 with 30000 gold and 10 jam, shown as "30000G" and "10".
        Assert.Equal(4, G.wave_count);
        Assert.Equal((30000, 10), (G.Gold, G.Jam));
        Assert.Equal(("30000G", "10"), (G.goldtext.text, G.Jamtext.text));
        Assert.Equal(50, G.wavemobcountmax.Count);
        Assert.Equal(("mob9", 10f, "문"), (G.mobs[9].name, G.mobs[9].hp, G.mobs[9].T_state));
        // Both synergy lists hold one entry per enum value, in enum order.
        Assert.Equal(Enum.GetValues(typeof(Job)).Cast<Job>(), G.synergyJobs.Select(s => s.job));
        Assert.Equal(Enum.GetValues(typeof(team)).Cast<team>(), G.synergyteams.Select(s => s.team));
        Assert.Equal("Weird gate", G.StageName.text);
    }

    [Fact]
    public void NextWaveSpawnsTheRowsMobsOfTheStage()
    {
        Fixtures.Build(1);
        Fixtures.Waves(count: 5);
        G.waveDate.Sheet1[7].WaveCount = 2; // stage 1, wave 2: row 5 * 1 + 2
        // Each mob row gets a distinct HP of 100 + i, so a spawned mob's HP reveals which row it
        // came from.
        for (int i = 0; i < 40; i++) G.mobdata.Sheet1[i].hp = 100 + i;
        G.wave_count = 2;
        Fixtures.Start();

        Assert.True(Engine.Click(G.Nextwavebtn.GetComponent<Button>()));
        Assert.False(IngameScene.Store.gameObject.activeSelf);
        // The label shows wave_count + 1, and the click also restarts time.
        Assert.Equal(("Wave : 3", 1f), (G.WaveText.text, Time.timeScale));
        // Spawns land at 4.35 s and 4.35 + 4.4 = 8.75 s, both before 9 s.
        Engine.Run(9f); // 4.35 s of pan, then one mob every (8 + 0.8) / 2 s
        Assert.Equal(2, G.NowSpawnmobs.Count);
        foreach (monster m in G.NowSpawnmobs.Select(g => g.GetComponent<monster>()))
        {
            // HP 104 to 106 are rows 4 to 6, so stage 1 spawns only its three mobs.
            Assert.Contains(m.Default_state.hp, new[] { 104f, 105f, 106f }); // stage 1's three mobs
            Assert.Equal((targetstate.문, targetstate.플레이어), (m.T_state, m.A_state));
        }
        Assert.Equal("2", G.mobcounttext.text);
        Assert.Contains("open", G.door.triggers);
        Engine.Run(4.5f);
        // When the wave ends, wave_count advances to 3 and wavestart is cleared.
        Assert.Equal((3, false), (G.wave_count, G.wavestart));
        Assert.Equal("close", G.door.lastTrigger);
    }

    [Fact]
    public void AStageZeroWaveBringsOneMob1AndTheAuraMob()
    {
        Fixtures.Build();
        Fixtures.Waves(count: 6);
        G.wave_count = 1;
        Fixtures.Start();
        Assert.True(Engine.Click(G.Nextwavebtn.GetComponent<Button>()));
        // Six spawns at 4.35 + k x 8 / 6 s end near 11 s, inside 12 s.
        Engine.Run(12f);                                // 4.35 s of pan, then one mob every 8 / 6 s
        Assert.Equal(6, G.NowSpawnmobs.Count);
        Assert.Contains(G.NowSpawnmobs, m => m.GetComponent<one_mob1>() != null);
        Assert.Contains(G.NowSpawnmobs, m => m.GetComponentInChildren<one_mob2_skill>() != null);
        // Some spawned mob carries a state, which is the aura's buff applied to it.
        Assert.Contains(G.NowSpawnmobs, m => m.GetComponent<monster>().xstates.Count > 0);   // the aura's buff
    }

    [Fact]
    public void KillingTheLastMobsOpensTheShop()
    {
        Scene(wave: 2);
        Fixtures.Field();
        // Two mobs are spawned directly with mobSpawn instead of through the wave button.
        G.mobSpawn(null, G.mobs[0], false);
        G.mobSpawn(null, G.mobs[1], false);
        Engine.Run(1.5f);
        // ToArray copies the list because striking the mobs removes them from NowSpawnmobs while
        // the loop runs.
        foreach (GameObject m in G.NowSpawnmobs.ToArray()) Fixtures.Strike(m.GetComponent<monster>(), 50);
        Engine.Run(0.5f);
        Assert.Empty(G.NowSpawnmobs);
        Engine.Run(3f); // empty for 3 s: the rewards
        // The rewards land 3 s after the field empties, yet the shop stays closed.
        Assert.Equal((1000, 1), (G.Gold, G.Jam));
        Assert.False(IngameScene.Store.gameObject.activeSelf);
        Engine.Run(3.1f); // 3 s later the shop, time stopped
        Assert.True(IngameScene.Store.gameObject.activeSelf);
        // The shop stops time and hides the in-game UI.
        Assert.Equal((0f, false), (Time.timeScale, G.ingameui.activeSelf));
    }

    [Fact]
    public void ClearRewardsCountJandiAndAFlawlessWaveAndTheBossWaveClearsTheCurses()
    {
        Scene(wave: 4);
        StartManager.Instance.Start_goodplay = 2;
        // Only two of the three jandi objects are active, so two count toward the reward.
        G.jandi = new[] { IngameScene.Obj("j0"), IngameScene.Obj("j1"), IngameScene.Obj("j2", null, false) };
        G.HP_C = G.spawn_C = G.Fast_C = 0.5f;
        G.player.No_Hit = true;
        G.storeOn();
        // Wave 4 is the boss wave, so storeOn clears all three curse values and hides the curse
        // button.
        Assert.Equal((1200, 3), (G.Gold, G.Jam)); // 1000 + 2 x 100 jandi; 1 + 2 for no hit
        Assert.Equal((0f, 0f, 0f), (G.HP_C, G.spawn_C, G.Fast_C));
        Assert.False(G.Riskbtn.activeSelf);

        G.wave_count = 0;
        G.player.No_Hit = false;
        G.HP_C = 0.5f;
        G.storeOn();
        // The second storeOn adds 1000 + 200 gold (1200 + 1200) and one jam, since the wave was
        // not flawless.
        Assert.Equal((2400, 4), (G.Gold, G.Jam));
        Assert.Equal(0.5f, G.HP_C); // kept until the boss wave
        Assert.True(G.Riskbtn.activeSelf); // a curse is picked before a stage's first wave
    }

    [Fact]
    public void AFirstIntroOffersNoSkipAndEndsByItselfIntoTheWave()
    {
        Scene();
        Assert.True(Engine.Click(G.Riskbtn.GetComponent<Button>()));
        Engine.Click(IngameScene.Store.Riskuis[0].GetComponent<Button>());
        // The risk button is clicked and a curse picked first, so the wave button leads on to the
        // stage intro.
        Assert.True(Engine.Click(G.NextWavebtn));
        Assert.True(G.cut[0].activeSelf && G.cutstart);
        // Stage0 is unset, so the intro counts as unseen and has no skip button or curse panel.
        Assert.False(G.skipbtn.activeSelf || G.riskui.activeSelf);
        Engine.Run(3.1f);   // the intro's timeline ends
        Assert.False(G.cut[0].activeSelf || G.cutstart);
        Engine.Run(8f);
        Assert.NotEmpty(G.NowSpawnmobs);
    }

    [Fact]
    public void EscapeSkipsASeenIntroAndStartsTheWave()
    {
        // Stage0 = 1 marks the stage intro as seen, which makes it skippable.
        PlayerPrefs.SetInt("Stage0", 1);
        Fixtures.Build();
        Fixtures.Waves();
        // Weights of 1, 0, 0, 0 make the picked curse's reward items deterministic.
        IngameScene.ItemWeights(1, 0, 0, 0); // the picked curse's reward items go to the inventory
        Fixtures.Start();
        Engine.Step();
        Assert.True(Engine.Click(G.Riskbtn.GetComponent<Button>()));
        Engine.Click(IngameScene.Store.Riskuis[0].GetComponent<Button>());
        Assert.True(Engine.Click(G.NextWavebtn));
        Assert.True(G.cut[0].activeSelf && G.cutstart && G.skipbtn.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Engine.Press(KeyCode.Escape);
        Engine.Step();
        // Escape is used by the skip, so the pause menu stays closed.
        Assert.False(G.cut[0].activeSelf || G.cutstart || G.skipbtn.activeSelf || IngameScene.Esc.Escui.activeSelf);
        // A cullingMask of -1 means the camera renders every layer again.
        Assert.Equal(-1, Camera.main.cullingMask);
        Assert.True(G.door.gameObject.activeSelf);
        Engine.Run(1f); // the camera turns back, then the wave starts
        Assert.True(G.ingameui.activeSelf);
        Assert.Equal("Wave : 1", G.WaveText.text);
        // The curse picked before the cutscene is still the selected one after the skip.
        Assert.Same(IngameScene.Store.Riskuis[0], G.SelectRiskUI);
    }

    [Fact]
    public void ACutsceneSeenTheFirstTimeCannotBeSkippedAndTheBossCutsKeepsItsMusic()
    {
        Scene(wave: 4);
        Fixtures.Field();
        // wavecheck at wave 4 starts the boss cutscene and records Boss0 as seen.
        G.wavecheck();
        Assert.True(G.bosscut[0].activeSelf);
        Assert.False(G.skipbtn.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Boss0"));
        Engine.Press(KeyCode.Escape);
        Engine.Step();
        // Escape neither ends the unskippable cutscene nor opens the pause menu.
        Assert.True(G.cutstart && !IngameScene.Esc.Escui.activeSelf); // nothing to skip, no pause

        G.bosscut[0].SetActive(false);
        // The boss cut is hidden and wavecheck is called again; Boss0 is now 1, so the skip button
        // shows.
        G.wavecheck(); // seen: skippable
        Assert.True(G.skipbtn.activeSelf);
        Assert.True(Engine.Click(G.skipbtn.GetComponent<Button>()));
        Engine.Run(0.1f);
        // After the skip the boss music, not the cutscene's, is the playing clip.
        Assert.Same(G.bossBgm[0], IngameScene.Sound.bgmSource.clip);
        Assert.False(G.bosscut[0].activeSelf);
    }

    [Fact]
    public void RetryOnTheGameOverScreenReloadsTheScene()
    {
        // The scene is registered so the Retry button's load can succeed in the harness.
        Engine.RegisterScene("Ingame", () => { });
        Scene(wave: 1);
        G.GameOver();
        Assert.True(Engine.Click(G.GameoverUI.transform.Find("Retry").GetComponent<Button>()));
        Engine.Step();
        // Reloading also resets time scale to 1.
        Assert.Equal(("Ingame", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void InEventModeTheRunEndsOnItsOwnScreenAndGoesToTheTitle()
    {
        Engine.RegisterScene("Main", () => { });
        Scene(wave: 1);
        StartManager.Instance.eventmod = true;
        G.GameOver();
        Assert.True(G.GameoverUI_event.activeSelf);
        Assert.False(G.GameoverUI.activeSelf);
        // In event mode, gameovercheck is set on the StartManager.
        Assert.True(StartManager.Instance.gameovercheck);
        Assert.True(Engine.Click(G.GameoverUI_event.transform.Find("Main").GetComponent<Button>()));
        Engine.Step();
        Assert.Equal(("Main", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void HotkeysOpenTheInventoryAndASecondZeroReloads()
    {
        Engine.RegisterScene("Ingame", () => { });
        Scene(wave: 1);
        Fixtures.Field();
        Engine.Press(KeyCode.I);
        Engine.Step();
        Assert.True(G.inven.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        Engine.Press(KeyCode.Alpha0);
        Engine.Step();
        // The first 0 press leaves the active scene as it was, so a single press does not reload.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Engine.Press(KeyCode.Alpha0);
        Engine.Step();
        // The second press reloads Ingame and restores time.
        Assert.Equal(("Ingame", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void PanelButtonsShowAndHideWithTime()
    {
        Scene(wave: 1);
        Fixtures.Field();
        GameObject panel = IngameScene.Obj("panel", null, false);
        // Buttons are built on the fly so the helpers are tested through real click handlers.
        Engine.Click(IngameScene.Btn("open", IngameScene.Root, () => G.ActivateObjectTimeScaleZero(panel)));
        Assert.True(panel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Engine.Click(IngameScene.Btn("close", IngameScene.Root, () => G.DeactivateObjectTimeScaleOne(panel)));
        Assert.False(panel.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        IngameScene.Store.gameObject.SetActive(true);
        G.Timestart();
        // Timestart leaves time at 0 while the shop is open.
        Assert.Equal(0f, Time.timeScale); // the shop keeps time stopped
        IngameScene.Store.gameObject.SetActive(false);
        G.Timestart();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheCameraFollowsTheHeroButNotInACutscene()
    {
        Scene(wave: 1);
        Fixtures.Field();
        Transform rig = Camera.main.transform.parent;
        IngameScene.Hero.transform.position = new Vector3(10, 0, 0);
        Engine.Run(3f);
        // The rig settles at the hero's position plus (0, 45.5, -45) within 3 s.
        Assert.True(Vector3.Distance(rig.position, new Vector3(10, 45.5f, -45f)) < 0.5f);
        G.cutstart = true;
        IngameScene.Hero.transform.position = Vector3.zero;
        Engine.Run(1f);
        // With cutstart set, the rig stays at x = 10 even though the hero moved.
        Assert.Equal(10f, rig.position.x, 0);
    }

    [Fact]
    public void TimelineSafeBootPrewarmsABoundTimelineAndStopsABrokenOne()
    {
        var tl = ScriptableObject.CreateInstance<TimelineAsset>();
        var actor = new GameObject("actor", typeof(Animator));
        actor.SetActive(false);
        // Each call makes a new inactive director bound to the shared actor and adds
        // TimelineSafeBoot, then activates it so the boot runs on enable.
        PlayableDirector Boot()
        {
            var cut = new GameObject("cut");
            cut.SetActive(false);
            var d = cut.AddComponent<PlayableDirector>();
            d.playableAsset = tl;
            d.SetGenericBinding(tl.GetOutputTracks().First(), actor);
            cut.AddComponent<TimelineSafeBoot>();
            cut.SetActive(true);
            return d;
        }
        // The first timeline has one track, which Boot binds, so the boot succeeds.
        tl.CreateTrack<AnimationTrack>("actor");
        PlayableDirector good = Boot();
        // The bound timeline is evaluated once on boot.
        Assert.Equal(1, good.evaluateCount);
        Assert.False(actor.activeSelf); // on for the prewarm only
        good.Play();
        good.gameObject.SetActive(false);
        // Disabling a playing director leaves it paused, not stopped.
        Assert.Equal(PlayState.Paused, good.state);

        // A second, unbound track is added, so the next boot meets a track with no binding.
        tl.CreateTrack<AnimationTrack>("unbound");
        PlayableDirector bad = Boot();
        Assert.Contains("바인딩 오류", Engine.Exceptions.Single().Message);
        // The broken timeline is never evaluated, and the boot reports one exception.
        Assert.Equal(0, bad.evaluateCount);
        Engine.Exceptions.Clear();   // the one error expected
    }

    [Fact]
    public void ABossCardShowsTheLocalizedBoss()
    {
        Fixtures.Build();
        Fixtures.Start();
        Engine.AddString("MyTable", "b1", "zh-Hans", "Lich");
        Engine.AddString("MyTable", "b1_ex", "zh-Hans", "Raises the dead");
        var card = IngameScene.Panel<bosscut>("card");
        var icon = new Sprite();
        // The card looks up name and ex as localization keys, so it shows the registered strings
        // and not the raw keys.
        card.setting(new bossEX { name = "b1", ex = "b1_ex", color = Color.red, icon = icon });
        Assert.Equal(("Lich", "Raises the dead"), (card.Name.text, card.Ex.text));
        Assert.Equal(Color.red, card.colorBack.color);
        Assert.Same(icon, card.icon.sprite);
    }
}
