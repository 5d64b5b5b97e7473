/*
 * Exercises unit behaviour in the running engine. Each fact calls Fixtures.Fight, places units by
 * roster row with Fixtures.Place, and adds foes with Fixtures.Foe. It then advances simulated time
 * with Engine.Run or Engine.Step and checks HP, mana, states and UI. An optional last Place
 * argument raises the level, and expected HP values are traced from a base attack of 10 scaled by
 * level and buffs. The row passed to Place also decides synergy membership, so changing a row can
 * switch a synergy on or off in an unrelated assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Units on the board: targeting, attacks, mana and skills of each kind, stuns, buffs and the synergies.
public class UnitTests : EngineTest
{
    [Fact]
    public void AUnitHitsTheNearestMobInRangeAndCastsOnFullMana()
    {
        Fixtures.Fight();
        // Row 0's mana is set before placing, so the placed unit reads it as its cast threshold.
        IngameScene.Units.Unitystate[0].mana = 20;
        TestSubject unit = Fixtures.Place(Fixtures.Kind<TestSubject>(), 0, new Vector3(10, 0, 0));
        // The near foe is 2 m away and the far one 4.5 m, so targeting the near one shows the
        // nearest mob in range is chosen.
        monster near = Fixtures.Foe(new Vector3(12, 0, 0), damage: 0), far = Fixtures.Foe(new Vector3(10, 0, 4.5f), damage: 0);
        Engine.Run(2.5f);
        // Two 10-damage turns fit in 2.5 s, so 100 - 2 x 10 = 80, while the far foe stays
        // untouched at 100.
        Assert.Equal(80, near.HP);
        Assert.Equal(100, far.HP);
        Assert.Equal(20, unit.mana);
        Assert.Equal(1, unit.manabar.fillAmount);
        Engine.Run(1);                                 // the third turn casts: crits x3 for units and the hero
        // HP is unchanged on the casting turn, so the cast takes the place of that turn's hit.
        Assert.Equal(80, near.HP);
        Assert.Equal(0, unit.mana);
        // The base crit multiplier of 1.5 (see the transcendent test) times 3 gives 4.5.
        Assert.Equal(4.5f, unit.Now_state.cridamage, 3);
        Assert.Contains(IngameScene.Hero.xstates, x => x.buffname == "PrimeDemon");
        // One entry in allUnitXstate shows the cast registers a single shared state, not one per
        // unit.
        Assert.Single(IngameScene.Game.allUnitXstate);
    }

    [Fact]
    public void StunnedUnitsStopAndKnightsThrowAKnight()
    {
        Fixtures.Fight();
        Unit unit = Fixtures.Place(IngameScene.UnitPre<Unit>("knight"), 7, new Vector3(10, 0, 0));   // row 7: 기사
        Engine.Run(0.6f);
        // A fainting_unit with a unit-sized hitbox placed on the knight is what stuns it.
        var zone = new GameObject("stun").AddComponent<fainting_unit>();
        zone.transform.position = unit.transform.position;
        IngameScene.Hitbox(zone.gameObject, Vector3.zero, Vector3.one);
        Engine.Run(0.1f);
        Assert.True(unit.Fainting_Star.activeSelf);
        // The cooldown is captured during the stun; it must not advance until the stun ends.
        float cool = unit.attackcool;
        // Exactly one thrown Knight clone exists, carrying the base damage of 10.
        Assert.Equal(10, Object.FindObjectsOfType<attack_enemy>().Single(a => a.name == "Knight(Clone)").damage);
        Object.Destroy(zone.gameObject);
        Engine.Run(1.5f);
        Assert.Equal(cool, unit.attackcool);
        // Counting from the zone's placement: 0.1 + 1.5 + 0.6 = 2.2 s, just past the 2 s stun.
        Engine.Run(0.6f);                               // the 2 s stun is over
        Assert.False(unit.Fainting_Star.activeSelf);
        Assert.True(unit.attackcool > cool);
    }

    [Fact]
    public void BuffsAddMultiplyAndExpireAndLevelsRaiseDamage()
    {
        Fixtures.Fight();
        Unit unit = Fixtures.Place(IngameScene.UnitPre<Unit>("u"), 0, Vector3.zero);
        // Level index 1 multiplies base damage by 1 + 3; the Boom and trap tests show index 2
        // gives 1 + 8.
        Unit lv1 = Fixtures.Place(IngameScene.UnitPre<Unit>("u"), 1, new Vector3(3, 0, 0), 1);
        Engine.Step();
        Assert.Equal(40, lv1.Now_state.attackdamage);   // 10 x (1 + 3)
        // The additive buff lasts 1 s and the multiplicative one 0.5 s, so they expire at
        // different Run steps.
        unit.buff(new plusstate { buffname = "p", bufftimeMax = 1, state = new state { attackdamage = 5 } },
            new Xstate { buffname = "x", bufftimeMax = 0.5f, state = new state { attackdamage = 2 } });
        Assert.Equal(30, unit.Now_state.attackdamage);  // (10 + 5) x 2
        Engine.Run(0.6f);
        // After 0.6 s only the 0.5 s multiplier has expired, leaving 10 + 5.
        Assert.Equal(15, unit.Now_state.attackdamage);
        Engine.Run(0.5f);
        // At 1.1 s the 1 s additive buff has also gone, back to the base 10.
        Assert.Equal(10, unit.Now_state.attackdamage);
    }

    [Fact]
    public void AFullTeamCompletesItsSynergyPanelsAndBonus()
    {
        Fixtures.Fight();
        GameManager game = IngameScene.Game;
        Unit pre = IngameScene.UnitPre<Unit>("u");
        // Two of the three team rows are placed first to show the synergy stays off until the
        // group is complete.
        Unit a = Fixtures.Place(pre, 8, Vector3.zero), b = Fixtures.Place(pre, 17, new Vector3(3, 0, 0));   // 이상현상: rows 8, 17, 26
        synergyteam anomaly = game.synergyteams.Find(t => t.team == team.이상현상);
        Assert.False(anomaly.check);
        // The team's panel appears as soon as any member is placed, even though the synergy is
        // inactive.
        Assert.True(game.Anomalous_phenomenonUI.transform.parent.gameObject.activeSelf);   // a member is placed
        Assert.False(game.AnomalousPhenomenon_S_ui.activeSelf);
        Engine.Step();
        Assert.Equal(10, a.Now_state.attackdamage);
        // The third member completes the group, and the checks that follow are made with no time
        // step.
        Fixtures.Place(pre, 26, new Vector3(6, 0, 0));
        Assert.True(anomaly.check);
        Assert.True(a.Anomalous_phenomenon);
        Assert.Equal(12, a.Now_state.attackdamage);    // x 1.2
        Assert.Equal(game.ColorHex("#DD8E1E"), game.Anomalous_phenomenonUI.color);
        Assert.True(game.S_Anomalous_phenomenonUI.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.True(game.AnomalousPhenomenon_S_ui.activeSelf);
        // An active synergy's panel is moved to the top of its list at sibling index 0.
        Assert.Equal(0, game.Anomalous_phenomenonUI.transform.parent.GetSiblingIndex());
        // These rows belong to no complete job group, so every job synergy stays inactive.
        Assert.False(game.synergyJobs.Any(j => j.check));
        Engine.Run(2.1f);                               // its cooldown panel fills, then its effect plays once
        Assert.True(game.AnomalousPhenomenon_S_Eff.activeSelf);
        Assert.True(game.AnomalousPhenomenon_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void TranscendentsGetAPermanentCritBuffAfterTenSeconds()
    {
        Fixtures.Fight();
        // Transcendent_P is given a prefab so the glow spawned when the buff lands can be found by
        // name.
        IngameScene.Game.Transcendent_P = Engine.NewPrefab("glow");
        Unit pre = IngameScene.UnitPre<Unit>("u");
        // Rows 6, 13, 20 and 27 are placed at distinct x positions; together they complete the 초월자
        // job.
        Unit[] units = new[] { 6, 13, 20, 27 }.Select(r => Fixtures.Place(pre, r, new Vector3(r, 0, 0))).ToArray();   // 초월자
        Assert.True(IngameScene.Game.synergyJobs.Find(j => j.job == Job.초월자).check);
        // This starts the 10 s countdown for the first unit only; the 9.9 s and 10.1 s steps
        // bracket it.
        units[0].thisTranscendent_in();
        Engine.Run(9.9f);
        Assert.Empty(units[0].xstates);
        Engine.Run(0.2f);
        // The crit multiplier goes from 1.5 to 1.5 x 3.
        Assert.Equal(1.5f * 3, units[0].Now_state.cridamage, 3);
        Assert.NotNull(GameObject.Find("glow(Clone)"));
        Engine.Run(1);
        // After another second the state is still there, so the buff has no expiry.
        Assert.Single(units[0].xstates);                // it does not expire
    }

    [Fact]
    public void BoomBlastsItsTargetAndBombsAtTheHero()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 20;
        // The last argument 2 places Boom at level 3, making each shot 90.
        Fixtures.Place(Fixtures.Kind<Boom>(), 0, new Vector3(3, 0, 0), 2);
        monster mob = Fixtures.Foe(new Vector3(0, 0, 1.5f), hp: 5000, damage: 0);
        Engine.Run(2.5f);
        // Two 90-damage shots in 2.5 s: 5000 - 180 = 4820.
        Assert.Equal(4820, mob.HP);                     // level 3: 10 x (1 + 8) a shot
        Engine.Run(3.7f);                              // cast at 3 s; the bomb falls 15 m in 3 s
        // The bomb's hit is found in DamageNumbersPro's spawned list as 90 x 30 = 2700, without
        // reading the hero's HP.
        Assert.Contains(DamageNumbersPro.DamageNumber.Spawned, d => d.number == 90 * 30);
    }

    [Fact]
    public void MerryGoldsThirdShotDoublesAndSkillFiresVolleys()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 30;
        Fixtures.Place(Fixtures.Kind<MerryGold>(), 0, new Vector3(3, 0, 0));
        monster mob = Fixtures.Foe(new Vector3(5, 0, 0), damage: 0);
        Engine.Run(3.3f);
        // Three shots by 3.3 s, with every third doubled: 100 - 40 = 60.
        Assert.Equal(60, mob.HP);                       // 10, 10, 20
        Engine.Run(2.6f);                               // 4 s: the skill; 5 s: a volley of 10, 10, 20
        // By 5.9 s a volley of 10, 10 and 20 takes another 40: 60 - 40 = 20.
        Assert.Equal(20, mob.HP);
    }

    [Fact]
    public void PeyoteShotsAreKnockedIntoAMobByTheHero()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 20;
        Fixtures.Place(Fixtures.Kind<Peyote>(), 0, new Vector3(6, 0, 1.5f));
        monster beside = Fixtures.Foe(new Vector3(6, 0, 4), damage: 0);
        monster ahead = Fixtures.Foe(new Vector3(0, 0, 10), damage: 0);
        // The foe ahead is widened so the thorns knocked back by the hero's swing can strike it.
        ahead.GetComponent<BoxCollider>().size = new Vector3(6, 2, 2);
        Engine.Run(3.4f);
        // Two 10-damage shots hit the foe beside the unit by 3.4 s.
        Assert.Equal(80, beside.HP);
        Engine.SetMouseButton(0, true);                  // five thorns fly at the hero from 3.2 s
        Engine.Run(1.5f);
        Engine.SetMouseButton(0, false);
        // A range is asserted because how many knocked thorns land depends on the physics, each
        // taking between 10 and 50 in total.
        Assert.InRange(ahead.HP, 50, 90);
    }

    [Fact]
    public void AGuidedThornSwungBackFliesToTheMobNearestIt()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 20;
        // The hero is moved to x = 20 so the knocked thorn must steer to the mob near it and not
        // to the one by the world's centre.
        IngameScene.Hero.transform.position = new Vector3(20, 0, 0);
        Fixtures.Place(Fixtures.Kind<Peyote>(), 0, new Vector3(23, 0, 1.5f), 2);
        monster near = Fixtures.Foe(new Vector3(23.6f, 0, 0), hp: 1000, damage: 0), centre = Fixtures.Foe(new Vector3(0, 0, 1), hp: 1000, damage: 0);
        Engine.Run(2.9f);
        Engine.SetMouseButton(0, true);                  // the level-3 thorn flies at the hero at 3 s
        Engine.Run(1.5f);
        Engine.SetMouseButton(0, false);
        // Six hits of 90: 1000 - 540 = 460.
        Assert.Equal(460, near.HP);                     // five seeds and the thorn, 90 each
        // The centre foe is untouched, so the thorn picks the mob nearest itself, not one near the
        // origin.
        Assert.Equal(1000, centre.HP);
    }

    [Fact]
    public void TheHerosSwingLaunchesARider()
    {
        Fixtures.Fight();
        rider unit = Fixtures.Place(Fixtures.Kind<rider>(), 0, new Vector3(1.5f, 0, 2));
        monster mob = Fixtures.Foe(new Vector3(3, 0, 10), damage: 0);
        // The mob's widened collider lies straight ahead along +z so the rushing rider meets its
        // face.
        mob.GetComponent<BoxCollider>().size = new Vector3(6, 2, 4);
        Engine.SetMouseButton(0, true);
        Engine.Run(0.5f);
        Assert.True(unit.rushStart);
        // One 10-damage hit lands during the rush.
        Assert.Equal(90, mob.HP);
        Assert.True(unit.transform.forward.z < -0.9f);   // it bounced back off the mob's face, its rush reflected
        // The dot-product bound rules out facing the origin, showing the heading comes from
        // reflecting the rush.
        Assert.True(Vector3.Dot(unit.transform.forward, unit.transform.position.normalized) > -0.96f);   // not turned to the world's centre
    }

    [Fact]
    public void ATrapArmsAndItsManaFillsByItself()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 20;
        // Level 3 again: each thorn burst deals 10 x (1 + 8) = 90.
        Fixtures.Place(Fixtures.Kind<trap_S>(), 0, new Vector3(5, 0, 0), 2);
        monster mob = Fixtures.Foe(new Vector3(5, 0, 0), hp: 200, damage: 0);
        Engine.Run(1.5f);
        Assert.Equal(110, mob.HP);                      // the thorns at 1 s: 10 x (1 + 8)
        Engine.Run(0.9f);
        // Arming deals another 90: 110 - 90 = 20.
        Assert.Equal(20, mob.HP);                       // armed at 2 s
    }

    [Fact]
    public void TwojinStrikesAndPoisons()
    {
        Fixtures.Fight();
        IngameScene.Units.Unitystate[0].mana = 20;
        Fixtures.Place(Fixtures.Kind<twojin>(), 0, new Vector3(5, 0, 0));
        monster mob = Fixtures.Foe(new Vector3(7, 0, 0), damage: 0);
        Engine.Run(2.5f);
        Assert.Equal(80, mob.HP);
        // 80 - 18 = 62: one wave tick of 12 plus one aura tick of 6.
        Engine.Run(1.2f);                              // cast at 3 s; the wave reaches it: 12 a tick; its aura: 6 a tick
        Assert.Equal(62, mob.HP);
    }

    [Fact]
    public void TwojinsSplitPiecesAreSwungAtMobs()
    {
        Fixtures.Fight();
        // Mana is only 10, so the level-3 twojin casts earlier than in the previous test.
        IngameScene.Units.Unitystate[0].mana = 10;
        Fixtures.Place(Fixtures.Kind<twojin>(), 0, new Vector3(5, 0, 0), 2);
        monster near = Fixtures.Foe(new Vector3(7, 0, 0), hp: 1000, damage: 0), ahead = Fixtures.Foe(new Vector3(0, 0, 5), hp: 1000, damage: 0);
        ahead.GetComponent<BoxCollider>().size = new Vector3(8, 2, 2);
        Engine.Run(2.2f);
        // One 90 blow in 2.2 s: 1000 - 90 = 910.
        Assert.Equal(910, near.HP);                     // level 3: 90 a blow
        Engine.Run(1);                                 // the split ends 1 s after the cast: its pieces fall free
        Engine.SetMouseButton(0, true);
        Engine.Run(0.5f);
        // No Twojinskilltwo_1 remains after the swing, so every free piece was launched.
        Assert.Empty(Object.FindObjectsOfType<Twojinskilltwo_1>());
        Engine.Run(1);
        // An upper bound is checked because the number of poison ticks in the second depends on
        // when the pieces land.
        Assert.True(ahead.HP <= 1000 - 180);            // poisoned by the pieces: 2 x 90 a tick
    }

    [Fact]
    public void PottyStumblesAndStrikesThreefold()
    {
        Fixtures.Fight();
        // Item_potty on makes each turn a strike, so the damage sequence is deterministic.
        IngameScene.Game.Item_potty = true;
        IngameScene.Units.Unitystate[0].mana = 20;
        Fixtures.Place(Fixtures.Kind<Potty>(), 0, new Vector3(5, 0, 0));
        monster mob = Fixtures.Foe(new Vector3(7, 0, 0), damage: 0);
        Engine.Run(3.3f);
        // 100 - (10 + 10 + 30) = 50; the third strike is tripled.
        Assert.Equal(50, mob.HP);                       // 10, 10, then 30
        IngameScene.Game.Item_potty = false;
        Animator anim = Object.FindObjectsOfType<Potty>().Single().anim;
        // Attack triggers are counted from here, after the item is turned off, so only the random
        // stumble turns differ.
        int before = anim.triggers.Count(t => t == "Attack");
        Engine.Run(10);
        // Ten 1 s turns with roughly half lost to stumbles are bounded loosely between 1 and 7 to
        // allow for randomness.
        Assert.InRange(anim.triggers.Count(t => t == "Attack") - before, 1, 7);   // half the turns end in a 1 s stumble
    }

    [Fact]
    public void VikingAndSlayerPickupsStrikeWhenTaken()
    {
        Fixtures.Fight();
        // Rows 0 and 1 both get mana 10 so the two units cast together at 2 s.
        IngameScene.Units.Unitystate[0].mana = IngameScene.Units.Unitystate[1].mana = 10;
        Fixtures.Place(Fixtures.Kind<hal>(), 0, new Vector3(3, 0, 3));
        Fixtures.Place(Fixtures.Kind<slayer>(), 1, new Vector3(-3, 0, 3));
        monster mob = Fixtures.Foe(new Vector3(0, 0, 6), damage: 0);
        Engine.Run(3);                                  // a blow each at 1 s, the skills at 2 s; each pickup is drawn in and taken
        // 40 in total: the two blows of 10 plus the two pickup strikes.
        Assert.Equal(60, mob.HP);
    }
}
