using System.Linq;
using UnityEngine;
using Xunit;

// Units on the board: targeting, attacks, mana and skills of each kind, stuns, buffs and the synergies.
public class UnitTests : EngineTest
{
    // A hitbox child of a unit (off until its attack), switched off again after `off` seconds.
    static GameObject Part(Component owner, float z = 2, float off = 0.2f)
    {
        GameObject go = IngameScene.Obj("part", owner.transform, false);
        IngameScene.Hitbox(go, new Vector3(0, 0, z), Vector3.one);
        go.AddComponent<attack_enemy>().knockback = false;
        des d = go.AddComponent<des>();
        d.startoff = true;
        d.offtime = off;
        return go;
    }

    [Fact]
    public void AUnitHitsTheNearestMobInRangeAndCastsOnFullMana()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 20;
        TestSubject pre = IngameScene.UnitPre<TestSubject>("subject");
        pre.skillobj = Part(pre);
        TestSubject unit = Fixtures.Place(pre, 0, new Vector3(10, 0, 0));
        monster near = Fixtures.Foe(new Vector3(12, 0, 0), damage: 0), far = Fixtures.Foe(new Vector3(10, 0, 4.5f), damage: 0);
        Engine.Run(2.5f);
        Assert.Equal(80, near.HP);
        Assert.Equal(100, far.HP);
        Assert.Equal(20, unit.mana);
        Assert.Equal(1, unit.manabar.fillAmount);
        Engine.Run(1);                                 // the third turn casts: crits x3 for units and the hero
        Assert.Equal(80, near.HP);
        Assert.Equal(0, unit.mana);
        Assert.Equal(4.5f, unit.Now_state.cridamage, 3);
        Assert.Contains(IngameScene.Hero.xstates, x => x.buffname == "PrimeDemon");
        Assert.Single(IngameScene.Game.allUnitXstate);
    }

    [Fact]
    public void StunnedUnitsStopAndKnightsThrowAKnight()
    {
        Fixtures.Fight();
        IngameScene.Game.Knight_P = IngameScene.Shot<attack_enemy>("knight");
        Unit unit = Fixtures.Place(IngameScene.UnitPre<Unit>("knight"), 7, new Vector3(10, 0, 0));   // row 7: 기사
        Engine.Run(0.6f);
        var zone = new GameObject("stun").AddComponent<fainting_unit>();
        zone.transform.position = unit.transform.position;
        IngameScene.Hitbox(zone.gameObject, Vector3.zero, Vector3.one);
        Engine.Run(0.1f);
        Assert.True(unit.Fainting_Star.activeSelf);
        float cool = unit.attackcool;
        Assert.Equal(10, Object.FindObjectsOfType<attack_enemy>().Single(a => a.name == "knight(Clone)").damage);
        Object.Destroy(zone.gameObject);
        Engine.Run(1.5f);
        Assert.Equal(cool, unit.attackcool);
        Engine.Run(0.6f);                               // the 2 s stun is over
        Assert.False(unit.Fainting_Star.activeSelf);
        Assert.True(unit.attackcool > cool);
    }

    [Fact]
    public void BuffsAddMultiplyAndExpireAndLevelsRaiseDamage()
    {
        Fixtures.Fight();
        Unit unit = Fixtures.Place(IngameScene.UnitPre<Unit>("u"), 0, Vector3.zero);
        Unit lv1 = Fixtures.Place(IngameScene.UnitPre<Unit>("u"), 1, new Vector3(3, 0, 0), 1);
        Engine.Step();
        Assert.Equal(40, lv1.Now_state.attackdamage);   // 10 x (1 + 3)
        unit.buff(new plusstate { buffname = "p", bufftimeMax = 1, state = new state { attackdamage = 5 } },
            new Xstate { buffname = "x", bufftimeMax = 0.5f, state = new state { attackdamage = 2 } });
        Assert.Equal(30, unit.Now_state.attackdamage);  // (10 + 5) x 2
        Engine.Run(0.6f);
        Assert.Equal(15, unit.Now_state.attackdamage);
        Engine.Run(0.5f);
        Assert.Equal(10, unit.Now_state.attackdamage);
    }

    [Fact]
    public void AFullTeamCompletesItsSynergyPanelsAndBonus()
    {
        Fixtures.Fight();
        GameManager game = IngameScene.Game;
        Unit pre = IngameScene.UnitPre<Unit>("u");
        Unit a = Fixtures.Place(pre, 8, Vector3.zero), b = Fixtures.Place(pre, 17, new Vector3(3, 0, 0));   // 이상현상: rows 8, 17, 26
        synergyteam anomaly = game.synergyteams.Find(t => t.team == team.이상현상);
        Assert.False(anomaly.check);
        Assert.True(game.Anomalous_phenomenonUI.transform.parent.gameObject.activeSelf);   // a member is placed
        Assert.False(game.AnomalousPhenomenon_S_ui.activeSelf);
        Engine.Step();
        Assert.Equal(10, a.Now_state.attackdamage);
        Fixtures.Place(pre, 26, new Vector3(6, 0, 0));
        Assert.True(anomaly.check);
        Assert.True(a.Anomalous_phenomenon);
        Assert.Equal(12, a.Now_state.attackdamage);    // x 1.2
        Assert.Equal(game.ColorHex("#DD8E1E"), game.Anomalous_phenomenonUI.color);
        Assert.True(game.S_Anomalous_phenomenonUI.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.True(game.AnomalousPhenomenon_S_ui.activeSelf);
        Assert.Equal(0, game.Anomalous_phenomenonUI.transform.parent.GetSiblingIndex());
        Assert.False(game.synergyJobs.Any(j => j.check));
        Engine.Run(2.1f);                               // its cooldown panel fills, then its effect plays once
        Assert.True(game.AnomalousPhenomenon_S_Eff.activeSelf);
        Assert.True(game.AnomalousPhenomenon_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void TranscendentsGetAPermanentCritBuffAfterTenSeconds()
    {
        Fixtures.Fight();
        IngameScene.Game.Transcendent_P = Engine.NewPrefab("glow");
        Unit pre = IngameScene.UnitPre<Unit>("u");
        Unit[] units = new[] { 6, 13, 20, 27 }.Select(r => Fixtures.Place(pre, r, new Vector3(r, 0, 0))).ToArray();   // 초월자
        Assert.True(IngameScene.Game.synergyJobs.Find(j => j.job == Job.초월자).check);
        units[0].thisTranscendent_in();
        Engine.Run(9.9f);
        Assert.Empty(units[0].xstates);
        Engine.Run(0.2f);
        Assert.Equal(1.5f * 3, units[0].Now_state.cridamage, 3);
        Assert.NotNull(GameObject.Find("glow(Clone)"));
        Engine.Run(1);
        Assert.Single(units[0].xstates);                // it does not expire
    }

    // A shot prefab that flies to its target (Homing); with a blast, the blast (attack_enemy) carries des' damage.
    static GameObject Homer(string name, GameObject blast = null)
    {
        GameObject go = IngameScene.Shot<Homing>(name);
        if (blast != null) go.AddComponent<des>().despre = blast;
        return go;
    }

    [Fact]
    public void BoomBlastsItsTargetAndBombsAtTheHero()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 20;
        Boom pre = IngameScene.UnitPre<Boom>("boom");
        pre.attackpre = Homer("boomshot", IngameScene.Blast("blast", 1));
        pre.skillpre_three = IngameScene.Shot<des>("bomb", false);
        pre.skillpre_three.GetComponent<des>().despre = IngameScene.Blast("bigblast");
        Fixtures.Place(pre, 0, new Vector3(3, 0, 0), 2);
        monster mob = Fixtures.Foe(new Vector3(0, 0, 1.5f), hp: 5000, damage: 0);
        Engine.Run(2.5f);
        Assert.Equal(4820, mob.HP);                     // level 3: 10 x (1 + 8) a shot
        Engine.Run(3.7f);                              // cast at 3 s; the bomb falls 15 m in 3 s
        Assert.Contains(DamageNumbersPro.DamageNumber.Spawned, d => d.number == 90 * 30);
    }

    [Fact]
    public void MerryGoldsThirdShotDoublesAndSkillFiresVolleys()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 30;
        MerryGold pre = IngameScene.UnitPre<MerryGold>("merry");
        pre.attackpre = Homer("note");
        pre.skillpre = Homer("bignote");
        Fixtures.Place(pre, 0, new Vector3(3, 0, 0));
        monster mob = Fixtures.Foe(new Vector3(5, 0, 0), damage: 0);
        Engine.Run(3.3f);
        Assert.Equal(60, mob.HP);                       // 10, 10, 20
        Engine.Run(2.6f);                               // 4 s: the skill; 5 s: a volley of 10, 10, 20
        Assert.Equal(20, mob.HP);
    }

    [Fact]
    public void PeyoteShotsAreKnockedIntoAMobByTheHero()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 20;
        Peyote pre = IngameScene.UnitPre<Peyote>("peyote");
        pre.attackpre = Homer("seed");
        pre.skillpre = IngameScene.Shot<attack_enemy>("thorn", true, 1.2f);
        pre.skillpre.AddComponent<bounceObj>();
        pre.skilltarget_Player = true;
        Fixtures.Place(pre, 0, new Vector3(6, 0, 1.5f));
        monster beside = Fixtures.Foe(new Vector3(6, 0, 4), damage: 0);
        monster ahead = Fixtures.Foe(new Vector3(0, 0, 10), damage: 0);
        ahead.GetComponent<BoxCollider>().size = new Vector3(6, 2, 2);
        Engine.Run(3.4f);
        Assert.Equal(80, beside.HP);
        Engine.SetMouseButton(0, true);                  // five thorns fly at the hero from 3.2 s
        Engine.Run(1.5f);
        Engine.SetMouseButton(0, false);
        Assert.InRange(ahead.HP, 50, 90);
    }

    [Fact]
    public void TheHerosSwingLaunchesARider()
    {
        Fixtures.Fight();
        rider pre = IngameScene.UnitPre<rider>("rider");
        pre.GetComponent<Rigidbody>().isKinematic = false;
        pre.rusheff = IngameScene.Obj("rusheff", pre.transform, false);
        pre.skillpre = IngameScene.Obj("skillpre", pre.transform, false);
        rider unit = Fixtures.Place(pre, 0, new Vector3(0, 0, 2));
        monster mob = Fixtures.Foe(new Vector3(3, 0, 10), damage: 0);
        mob.GetComponent<BoxCollider>().size = new Vector3(6, 2, 4);
        Engine.SetMouseButton(0, true);
        Engine.Run(0.5f);
        Assert.True(unit.rushStart);
        Assert.Equal(90, mob.HP);
    }

    [Fact]
    public void ATrapArmsAndItsManaFillsByItself()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 20;
        trap_S pre = IngameScene.UnitPre<trap_S>("trap");
        pre.gameObject.AddComponent<attack_enemy>();
        pre.GetComponent<Collider>().enabled = false;
        pre.synergy_P = new GameObject("curse");
        pre.synergy_P.transform.SetParent(pre.transform, false);
        pre.skillpre = IngameScene.Blast("thorns", 2);
        Fixtures.Place(pre, 0, new Vector3(5, 0, 0), 2);
        monster mob = Fixtures.Foe(new Vector3(5, 0, 0), hp: 200, damage: 0);
        Engine.Run(1.5f);
        Assert.Equal(110, mob.HP);                      // the thorns at 1 s: 10 x (1 + 8)
        Engine.Run(0.9f);
        Assert.Equal(20, mob.HP);                       // armed at 2 s
    }

    // Twojin: its aura (passive) and its curse-synergy parts under it.
    static twojin Twojin()
    {
        twojin pre = IngameScene.UnitPre<twojin>("twojin");
        pre.attackpre = new GameObject("aura", typeof(twojinawl));
        pre.synergy_P = new GameObject("curse");
        pre.attackpre.transform.SetParent(pre.transform, false);
        pre.synergy_P.transform.SetParent(pre.transform, false);
        return pre;
    }

    [Fact]
    public void TwojinStrikesAndPoisons()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 20;
        twojin pre = Twojin();
        pre.skillpre = IngameScene.Shot<twojinawl>("wave");
        pre.skillpre.GetComponent<twojinawl>().hiteff = Engine.NewPrefab("poison");
        Fixtures.Place(pre, 0, new Vector3(5, 0, 0));
        monster mob = Fixtures.Foe(new Vector3(7, 0, 0), damage: 0);
        Engine.Run(2.5f);
        Assert.Equal(80, mob.HP);
        Engine.Run(1.2f);                              // cast at 3 s; the wave reaches it: 12 a tick for 5 ticks
        Assert.Equal(68, mob.HP);
    }

    [Fact]
    public void TwojinsSplitPiecesAreSwungAtMobs()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 10;
        twojin pre = Twojin();
        GameObject wave = IngameScene.Shot<twojinawl>("wave");
        wave.AddComponent<bounceObj>();
        wave.GetComponent<twojinawl>().hiteff = Engine.NewPrefab("poison");
        pre.skilltwo = Engine.NewPrefab("split");
        pre.skilltwo.AddComponent<twojinawl>();
        var split = pre.skilltwo.AddComponent<twojinskilltwo>();
        split.pres = Enumerable.Range(0, 4).Select(i =>
        {
            var piece = IngameScene.Hitbox(new GameObject("piece"), Vector3.zero, Vector3.one * 1.5f).gameObject.AddComponent<Twojinskilltwo_1>();
            piece.GetComponent<Collider>().enabled = false;
            piece.transform.SetParent(pre.skilltwo.transform, false);
            piece.transform.localPosition = new Vector3(0, -1, 0);
            piece.pre = wave;
            return piece;
        }).ToArray();
        Fixtures.Place(pre, 0, new Vector3(5, 0, 0), 2);
        monster near = Fixtures.Foe(new Vector3(7, 0, 0), hp: 1000, damage: 0), ahead = Fixtures.Foe(new Vector3(0, 0, 5), hp: 1000, damage: 0);
        ahead.GetComponent<BoxCollider>().size = new Vector3(8, 2, 2);
        Engine.Run(2.2f);
        Assert.Equal(910, near.HP);                     // level 3: 90 a blow
        Object.FindObjectOfType<twojinskilltwo>().twojin();   // its animation's event
        Engine.SetMouseButton(0, true);
        Engine.Run(1.5f);
        Assert.Equal(0, Object.FindObjectsOfType<Twojinskilltwo_1>().Length);
        Assert.True(ahead.HP <= 1000 - 180);            // poisoned by the pieces: 2 x 90 a tick
    }

    [Fact]
    public void PottyStumblesAndStrikesThreefold()
    {
        Fixtures.Fight();
        IngameScene.Game.Item_potty = true;
        IngameScene.Units.Unitystate[0].mana = 20;
        Potty pre = IngameScene.UnitPre<Potty>("potty");
        pre.attackpre = Part(pre);
        pre.skillpre = IngameScene.Blast("slam", 6);
        Fixtures.Place(pre, 0, new Vector3(5, 0, 0));
        monster mob = Fixtures.Foe(new Vector3(7, 0, 0), damage: 0);
        Engine.Run(3.3f);
        Assert.Equal(50, mob.HP);                       // 10, 10, then 30
        IngameScene.Game.Item_potty = false;
        Animator anim = Object.FindObjectsOfType<Potty>().Single().anim;
        int before = anim.triggers.Count(t => t == "Attack");
        Engine.Run(10);
        Assert.InRange(anim.triggers.Count(t => t == "Attack") - before, 1, 7);   // half the turns end in a 1 s stumble
    }

    // A dungeon pickup (des): drawn to the hero within 7 m, it ends on touching him and leaves `then`.
    static GameObject Pickup(string name, GameObject then, bool slayer = false)
    {
        GameObject go = IngameScene.Shot<des>(name, false);
        des d = go.GetComponent<des>();
        d.dungun = d.triDes = true;
        d.thishal = !slayer;
        d.slayer = slayer;
        d.despre = then;
        return go;
    }

    [Fact]
    public void VikingAndSlayerPickupsStrikeWhenTaken()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = IngameScene.Units.Unitystate[1].mana = 10;
        hal viking = IngameScene.UnitPre<hal>("viking");
        viking.attackpre = Part(viking, 0);
        GameObject hammer = IngameScene.Blast("hammer", 1, 0.2f);
        hammer.GetComponent<BoxCollider>().center = new Vector3(0, 0, 4);
        hammer.GetComponent<BoxCollider>().size = new Vector3(2, 2, 4);
        viking.passivepre = Pickup("axe", hammer);
        slayer slayer = IngameScene.UnitPre<slayer>("slayer");
        slayer.attackpre = Part(slayer, 0);
        slayer.passivepre = Pickup("blade", IngameScene.Shot<attack_enemy>("cut"), true);
        Fixtures.Place(viking, 0, new Vector3(3, 0, 3));
        Fixtures.Place(slayer, 1, new Vector3(-3, 0, 3));
        monster mob = Fixtures.Foe(new Vector3(0, 0, 6), damage: 0);
        Engine.Run(3);                                  // the skills at 2 s; each pickup is drawn in and taken
        Assert.Equal(80, mob.HP);
    }
}
