using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The boss wave: combos of the stage bosses' skills, the distance pattern, the HP bar, Ten_Boss's second phase, the
// boss's death that advances the stage, and the clears (boss rush, event mode, last stage).
public class BossTests : EngineTest
{
    static GameManager G => IngameScene.Game;

    // The scene at a stage's boss wave; the boss's prefab and attack cooldown when given.
    static void Scene(int stage = 0, GameObject boss = null, float cool = 1)
    {
        Fixtures.Build(stage);
        Fixtures.Waves();
        if (boss != null) G.mobs[4 * stage + 3].prefab = boss;
        G.mobdata.Sheet1[4 * stage + 3].attackcool = cool;
        G.wave_count = 4;
        Fixtures.Start();
    }

    // The boss wave as its cutscene's end starts it (WaveStart), until the boss stands on the field.
    static Boss BossWave()
    {
        PlayerPrefs.SetInt("Tutorial_boss", 1); // its tutorial seen
        Assert.True(Engine.Click(G.Nextwavebtn.GetComponent<UnityEngine.UI.Button>()));
        Engine.Run(3f + 0.8f + 4.5f);   // the boss cut, the camera back, the boss comes in
        return G.NowSpawnmobs.Single().GetComponent<Boss>();
    }

    // The boss wave of a stage whose boss's combos all wait, so only what a test calls acts.
    static T IdleBoss<T>(int stage) where T : Boss
    {
        T pre = IngameScene.BossPrefab(stage).GetComponent<T>();
        foreach (bossCombo c in pre.bosscombos) c.cooltime_Max = 99;
        Scene(stage, pre.gameObject);
        return (T)BossWave();
    }

    static IEnumerable<string> Skills(Boss b) => b.anim.triggers.Where(t => t.StartsWith("skill"));

    static int Clones(string name) => UnityEngine.Object.FindObjectsOfType<Transform>(true).Count(t => t.name == name + "(Clone)");

    [Fact]
    public void ABossRunsAReadyComboInRangeThroughItsStageSkills()
    {
        Two_Boss pre = IngameScene.BossPrefab(1).GetComponent<Two_Boss>();
        pre.bosscombos[0].cooltime_Max = 0;
        pre.bosscombos[1].cooltime_Max = pre.bosscombos[2].cooltime_Max = 99; // only combo 0 (skills 3, 0) is ready
        Scene(1, pre.gameObject, 0.5f);
        Two_Boss boss = (Two_Boss)BossWave();
        Engine.Run(2f);
        Assert.Equal(new[] { "skill3", "skill0" }, Skills(boss).Take(2));
        Assert.Equal(3, Clones("skillfourpre")); // skillfour's three shots
        Assert.Equal(10, Clones("skillonepre")); // skillone's ten
        Assert.True(boss.Dash.activeSelf);
        Assert.DoesNotContain("skill1", Skills(boss)); // the combos on cooldown wait
    }

    [Fact]
    public void AShortAttackComboWinsAndACombosCooldownRestartsAfterIt()
    {
        Two_Boss pre = IngameScene.BossPrefab(1).GetComponent<Two_Boss>();
        pre.bosscombos[0].dis = 1; // out of range
        pre.bosscombos[1].shortAttack = true;
        pre.bosscombos[1].cooltime_Max = 0;
        pre.bosscombos[2].cooltime_Max = 5;
        Scene(1, pre.gameObject, 0.3f);
        Two_Boss boss = (Two_Boss)BossWave();
        boss.bosscombos[2].cooltime = 5; // ready too
        Engine.Run(1.6f);
        Assert.Equal(new[] { "skill1", "skill1" }, Skills(boss).Take(2));
        Assert.DoesNotContain("skill3", Skills(boss));
        Assert.True(boss.bosscombos[1].cooltime < 0.5f);
        Assert.True(boss.bosscombos[2].cooltime > 5);
    }

    [Fact]
    public void ABossPunishesAHeroWhoKeepsAway()
    {
        Two_Boss boss = IdleBoss<Two_Boss>(1);
        boss.Default_state.speed = 0;
        boss.Statesetting();
        Engine.Run(4.5f); // 3 s, then every 0.5 s: eight rings round the far hero
        Assert.Equal(8, Clones("P_patton"));
        IngameScene.Hero.transform.position = boss.transform.position;
        int rings = Clones("P_patton");
        Engine.Run(1.5f); // three checks, the rings not yet spent
        Assert.Equal(rings, Clones("P_patton"));
    }

    [Fact]
    public void TheBossBarNamesTheBossAndFollowsItsHp()
    {
        Scene();
        Engine.AddString("MyTable", "boss", "zh-Hans", "The boss");
        Boss boss = BossWave();
        Assert.True(G.HPbar_Boss.transform.parent.gameObject.activeSelf);
        Assert.Equal("The boss", G.bossname.text);
        Fixtures.Strike(boss, 50);
        Engine.Run(2f);
        Assert.Equal(0.5f, G.HPbar_Boss.fillAmount, 2);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(7)]
    [InlineData(9)]
    public void EachStageBossRunsAllItsSkills(int stage)
    {
        Scene(stage, cool: 0.1f);
        Boss boss = BossWave();
        Engine.Run(8f);
        NoErrors();
        Assert.Equal(new[] { "skill0", "skill1", "skill2", "skill3" }, Skills(boss).Distinct().OrderBy(t => t));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(7)]
    [InlineData(9)]
    public void EachStageBossSkillsHurtTheHeroBeyondItsTouch(int stage)
    {
        Scene(stage, cool: 0.1f);
        Boss boss = BossWave();
        boss.GetComponent<Collider>().enabled = false; // no touch, beside the hero
        boss.transform.position = IngameScene.Hero.transform.position + new Vector3(0, 0, 2);
        float hp = IngameScene.Hero.hp;
        Engine.Run(6f);
        Assert.True(IngameScene.Hero.hp < hp);
    }

    [Fact]
    public void FourBossDropGrowsThenBurstsIntoEightShotsOfItsDamage()
    {
        Fixtures.Fight();
        GameObject drop = G.mobs[15].prefab.GetComponent<Four_Boss>().skillonepre;
        UnityEngine.Object.Instantiate(drop, new Vector3(0, 0, 10), Quaternion.identity).GetComponent<Attack_Player>().damage = 6;
        Engine.Run(5.1f);                               // it grows for 5 s, then eight shots fly out
        Assert.Equal(8, UnityEngine.Object.FindObjectsOfType<Attack_Player>().Count(a => a.name == "shot(Clone)" && a.damage == 6));
        Engine.Run(1.5f);                               // the one flying back hits the hero
        Assert.True(IngameScene.Hero.hp < 100);
    }

    [Fact]
    public void TenBossSkillFourThrowBreaksIntoShards()
    {
        Fixtures.Fight();
        Ten_Boss ten = G.mobs[39].prefab.GetComponent<Ten_Boss>();
        UnityEngine.Object.Instantiate(ten.skillfourpre, new Vector3(20, 0, 0), Quaternion.identity);
        UnityEngine.Object.Instantiate(ten.skillfourpre_two, new Vector3(-20, 0, 0), Quaternion.identity);
        Engine.Run(5.2f);                               // phase one: four shards, phase two: eight
        Assert.Equal(12, UnityEngine.Object.FindObjectsOfType<Rigidbody>().Count(r => r.name == "shard(Clone)" && r.velocity.magnitude > 11));
    }

    [Fact]
    public void TenBossSweepsItsBladesAHalfTurnInEitherPhase()
    {
        Ten_Boss boss = IdleBoss<Ten_Boss>(9);
        boss.target = new GameObject("aim").transform;
        boss.target.position = boss.transform.position + new Vector3(10, 0, 0);   // it faces +x
        boss.skillthree();
        boss.twopage = true;
        boss.skillthree();   // two blades, back to back
        Engine.Run(2.95f);   // grown in 1 s, then near the end of the 2 s turn
        float[] X(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name + "(Clone)").Select(t => t.forward.x).OrderBy(x => x).ToArray();
        Assert.Equal(-1, X("skillthreepre").Single(), 1);   // a half turn from +x
        float[] two = X("skillthreepre_two");
        Assert.Equal(-1, two[0], 1);
        Assert.Equal(1, two[1], 1);
    }

    [Fact]
    public void AStrikeOnFourBossWithItsSkillFourOnCountsOnce()
    {
        Scene(3);
        Four_Boss boss = (Four_Boss)BossWave();
        boss.skillfour();
        Fixtures.Strike(boss, 40);
        Engine.Run(0.2f);
        Assert.Equal(60, boss.HP);
    }

    [Fact]
    public void TenBossRisesIntoItsSecondPhaseAtItsFirstDeath()
    {
        Ten_Boss boss = IdleBoss<Ten_Boss>(9);
        Fixtures.Strike(boss, 1000);
        Engine.Run(0.2f);
        Assert.True(boss.twopage && boss.twopageing && boss.Mujua);
        Assert.False(boss.die);
        Assert.False(G.bossdeathcut[9].activeSelf);
        Engine.Run(1.5f);
        Assert.True(boss.anim_twopage.gameObject.activeSelf);
        Assert.Equal(boss.Now_state.hp, boss.HP);
        Engine.Run(3f); // the black hole closes
        Assert.False(boss.twopageing || boss.Mujua);

        Fixtures.Strike(boss, 1000);
        Engine.Run(0.2f);
        Assert.True(boss.die && G.bossdeathcut[9].activeSelf);
        Assert.Contains("Ten_Boss_ach", SteamAchievements.Instance.Unlocked);
        Engine.Run(3f); // the death cut ends past the last stage: the clear screen
        Assert.True(G.ClearUI.activeSelf);
        Assert.False(G.bossdeathcut[9].activeSelf);
    }

    [Fact]
    public void KillingTheLastStagesBossWinsTheGame()
    {
        Scene(9);
        Ten_Boss boss = (Ten_Boss)BossWave();
        boss.twopage = true; // past its second phase
        Fixtures.Strike(boss, 1000);
        Engine.Run(0.2f);
        Assert.True(G.GameClearUI.activeSelf);
    }

    [Fact]
    public void ABossDeathAdvancesTheStageAndPays()
    {
        Scene();
        Boss boss = BossWave();
        Assert.Equal((1, 0), (G.stageCount, G.wave_count));
        Fixtures.Strike(boss, 1000);
        Engine.Run(0.2f);
        Assert.True(G.bossdeathcut[0].activeSelf && G.cutstart && G.bossKill);
        Assert.False(G.HPbar_Boss.transform.parent.gameObject.activeSelf);
        Assert.Equal((4000, 3), (G.Gold, G.Jam));
        Assert.Contains("boss_ach", SteamAchievements.Instance.Unlocked);
        Assert.Equal(4, StartManager.Instance.playpoint); // first kill of this boss, first clear of the stage
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("boss"), PlayerPrefs.GetInt("boss1")));

        Engine.Run(3f); // the death cut ends
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, 10).Where(i => G.Maps[i].activeSelf));
        Assert.False(G.doors[0].activeSelf || G.cutstart);
        Assert.Equal((5000, 4), (G.Gold, G.Jam)); // and the wave's 1000 and 1
        Assert.True(G.Clear_state.activeSelf && G.buildingGet.gameObject.activeSelf);
        Assert.Equal((2, 1), (G.plusPoint, G.buildingGet.buildingPoint));
        Assert.False(G.bossKill);
    }

    [Fact]
    public void ABossAlreadyBeatenPaysNoPointsAgainAndItsDeathCutCanBeSkipped()
    {
        Scene();
        PlayerPrefs.SetInt("boss", 1);
        PlayerPrefs.SetInt("Bossdeath1", 1);
        Fixtures.Strike(BossWave(), 1000);
        Engine.Run(0.2f);
        Assert.Equal(2, StartManager.Instance.playpoint); // only the stage's first clear
        Assert.True(G.skipbtn.activeSelf);
        Engine.Press(KeyCode.Escape);
        Engine.Step();
        Assert.False(G.bossdeathcut[0].activeSelf);
        Assert.True(G.Maps[1].activeSelf && G.Clear_state.activeSelf);
    }

    [Fact]
    public void BossRushGivesEachBossFixedHpAndEndsOnItsClearScreen()
    {
        Fixtures.Build(3);
        StartManager.Instance.selectweapon = true;
        Fixtures.Waves();
        Fixtures.Start();
        Boss boss = BossWave();
        Assert.Equal(80000f, boss.HP);
        Fixtures.Strike(boss, 100000);
        Engine.Run(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("bossrush3"));
        Engine.Run(3f); // the death cut ends
        Assert.True(G.bossrushclearui.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void EventModeStopsTheRunTimerOnItsClearScreen()
    {
        Scene();
        StartManager.Instance.eventmod = true;
        G.timer.gameObject.SetActive(true);
        Fixtures.Strike(BossWave(), 1000);
        Engine.Run(0.2f);
        Engine.Run(3f); // the death cut ends
        Assert.True(G.bossrushclearui_event.activeSelf);
        float time = StartManager.Instance.savetime;
        Assert.True(time > 4);
        Time.timeScale = 0;
        Engine.Run(1f);
        Assert.Equal(time, StartManager.Instance.savetime);
        Engine.Press(KeyCode.Alpha0);
        Engine.Step();
        Assert.True(G.bossrushclearui_Button.activeSelf);
    }
}
