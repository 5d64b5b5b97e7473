/*
 * Checks monster behaviour on a fight field from Fixtures.Fight. Mobs are spawned with
 * Fixtures.Foe at a position with chosen stats or prefab, then driven by Engine.Run and Step in
 * game time. Damage comes through Drop, which places a short-lived attack_enemy hitbox on a mob.
 * Expected values are traced from the 100 hp that the asserts start from for both mobs and the
 * hero. Special monsters come from GameManager.mobs by index, with the prefab named in a comment
 * where the test relies on its kind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Monsters: chasing by their target kind, melee and ranged attacks, halts and rescue, the damage rules, deaths and the
// special monsters and boss skill objects.
public class MonsterTests : EngineTest
{
    // A hit on a mob: a hitbox (attack_enemy) dropped on it for two frames.
    static void Drop(monster m, float damage)
    {
        // The hitbox is a half-metre cube moved onto the mob. Two steps let the overlap register;
        // then it is destroyed, and one more step lets the destroy take effect before the caller
        // asserts.
        GameObject hit = IngameScene.Hitbox(new GameObject("hit"), Vector3.zero, Vector3.one * 0.5f).gameObject;
        hit.transform.position = m.transform.position;
        hit.AddComponent<attack_enemy>().damage = damage;
        Engine.Step(2);
        Object.Destroy(hit);
        Engine.Step();
    }

    [Fact]
    public void AMobChasesAndStrikesTheHero()
    {
        Fixtures.Fight();
        monster mob = Fixtures.Foe(new Vector3(0, 0, 6), damage: 7, T_state: "플레이어", speed: 3, cool: 0.5f);
        mob.GetComponent<BoxCollider>().size = Vector3.one * 0.8f;   // halts 1 m off: bodies apart, the blow reaches
        // From 6 m ahead at speed 3, one second leaves it near z = 3, checked within 2.7 to 3.3.
        Engine.Run(1);
        Assert.InRange(mob.transform.position.z, 2.7f, 3.3f);
        Assert.True(mob.anim.GetBool("Run"));
        Engine.Run(2.7f);                               // halted at 1 m, it strikes 1.5 s later
        // One blow of 7 takes the hero from 100 to 93.
        Assert.Equal(93, IngameScene.Hero.hp);
        Assert.Equal("Attack", mob.anim.lastTrigger);
    }

    [Fact]
    public void ARangedRowsMobSignalsThenShoots()
    {
        Fixtures.Fight();
        mobstate row = IngameScene.Game.mobs[2];        // stage 0's ranged mob
        monster mob = Fixtures.Foe(new Vector3(0, 0, 5), damage: 8, dis: row.dis, prefab: row.prefab, cool: 0.5f);
        // After 1.6 s the ranged mob has chosen its long attack and shows longsign before firing.
        Engine.Run(1.6f);
        Assert.True(mob.thisLongAttack);
        Assert.True(mob.longsign.activeSelf);
        Engine.Run(1.6f);                               // the shot flies 4 m/s
        // The shot of 8 lands: 100 - 8 = 92.
        Assert.Equal(92, IngameScene.Hero.hp);
    }

    [Fact]
    public void HuntersStopsZonesAndStuckRescue()
    {
        Fixtures.Fight();
        Unit unit = Fixtures.Place(IngameScene.UnitPre<Unit>("u"), 0, new Vector3(10, 0, 0));
        monster hunter = Fixtures.Foe(new Vector3(0, 0, 10), A_state: "유닛", T_state: "유닛", speed: 3);
        monster walker = Fixtures.Foe(new Vector3(20, 0, 20), speed: 3);                      // heads -135 degrees
        IngameScene.Hitbox(new GameObject("stop") { tag = "stops" }, Vector3.zero, Vector3.one * 2).transform.position = new Vector3(18, 0, 18);
        // The stuck mob sits inside a Wall collider. After 5.2 s in all it is expected to have
        // been moved onto the door at (0, 0, 30).
        monster stuck = Fixtures.Foe(new Vector3(-20, 0, 0));
        new GameObject("wall") { tag = "Wall" }.AddComponent<BoxCollider>().transform.position = stuck.transform.position;
        IngameScene.Game.door.transform.position = new Vector3(0, 0, 30);
        Engine.Run(2);
        Assert.InRange(Vector3.Distance(hunter.transform.position, unit.transform.position), 7, 9);   // 14.1 - 6
        // The walker reaches the stops zone at (18, 0, 18) and halts there, with Run off and x
        // between 18 and 20.
        Assert.True(walker.stop);
        Assert.False(walker.anim.GetBool("Run"));
        Assert.InRange(walker.transform.position.x, 18, 20);
        Engine.Run(3.2f);
        Assert.Equal(new Vector3(0, 0, 30), stuck.transform.position);
    }

    [Fact]
    public void DamageRules()
    {
        Fixtures.Fight();
        GameManager game = IngameScene.Game;
        // Turning on the 이계인 synergy is what doubles damage on the stunned mob below.
        game.synergyteams.Find(t => t.team == team.이계인).check = true;
        monster plain = Fixtures.Foe(new Vector3(0, 0, 1.5f)), weak = Fixtures.Foe(new Vector3(10, 0, 0)), ghost = Fixtures.Foe(new Vector3(20, 0, 0));
        monster dazed = Fixtures.Foe(new Vector3(30, 0, 0));
        // Each weakness flag gives x 1.2, so 10 becomes 10 x 1.44 = 14.4.
        weak.Weakness_Attack = weak.Weakness_Attack_two = true;
        ghost.Mujua = true;
        Engine.Step();
        // A 5 s stun lasts through all three Drops.
        dazed.faintingStart(5);
        Drop(weak, 10);
        Drop(ghost, 10);
        Drop(dazed, 10);
        Assert.Equal(100 - 14.4f, weak.HP, 3);          // x 1.2 x 1.2
        Assert.Equal(100, ghost.HP);                    // invincible
        Assert.Equal(80, dazed.HP);                     // stunned, with the otherworld synergy: x 2
        game.secretly_alterOn = true;
        Drop(weak, 10);
        Drop(weak, 10);
        // Trace: 100 - 14.4 = 85.6; with the flag one hit takes 18.72 and the other 14.4, leaving
        // 52.48.
        Assert.Equal(100 - 14.4f * 2 - 14.4f * 1.3f, weak.HP, 3);   // the first hit after it: x 1.3 once
        // criper 100 makes every hero hit critical, and Statesetting applies the changed stat.
        // Holding the left button for 0.45 s lands one swing on plain 1.5 m ahead: 10 x 1.3 x 1.5
        // = 19.5, leaving 80.5.
        IngameScene.Hero.Default_state.criper = 100;
        IngameScene.Hero.Statesetting();
        Engine.SetMouseButton(0, true);
        Engine.Run(0.45f);
        Assert.Equal(100 - 10 * 1.3f * 1.5f, plain.HP, 3);          // the hero's crit: cridamage 150%
    }

    [Fact]
    public void StunsShieldsAndSlows()
    {
        Fixtures.Fight();
        // NewItem_Curse enables the slowing curse hitbox used at the end of this test.
        IngameScene.Game.NewItem_Curse = true;
        monster mob = Fixtures.Foe(new Vector3(0, 0, 10), speed: 4), shielded = Fixtures.Foe(new Vector3(10, 0, 0));
        // thisnotfating makes the mob ignore faintingStart, so shielded never becomes stunned.
        shielded.thisnotfating = true;
        Engine.Step();
        mob.faintingStart(2);
        shielded.faintingStart(2);
        Assert.False(shielded.fainting);
        Engine.Run(1);
        mob.faintingStart(0.5f);                        // 1 s left: kept
        Engine.Run(0.7f);
        Assert.True(mob.fainting);
        // A longer stun replaces the remaining one. It still holds 2.5 s in and is over by 3.1 s.
        mob.faintingStart(3);                           // replaces
        Engine.Run(2.5f);
        Assert.True(mob.fainting);
        Engine.Run(0.6f);
        Assert.False(mob.fainting);
        GameObject curse = IngameScene.Hitbox(new GameObject("curse"), Vector3.zero, Vector3.one).gameObject;
        curse.transform.position = mob.transform.position;
        curse.AddComponent<attack_enemy>().newcurse = true;
        Engine.Step(2);
        // The curse halves speed 4 to 2. The mob is back to 4 once 5.1 s have passed after the
        // hitbox is gone.
        Assert.Equal(2, mob.Now_state.speed, 3);        // slowed x 0.5 for 5 s
        Object.Destroy(curse);
        Engine.Run(5.1f);
        Assert.Equal(4, mob.Now_state.speed, 3);
    }

    [Fact]
    public void DeathsRewardAndExplode()
    {
        Fixtures.Fight();
        GameManager game = IngameScene.Game;
        game.secretly_alterOn_three = game.BrokenNeckWoman = true;
        Unit unit = Fixtures.Place(IngameScene.UnitPre<Unit>("u"), 0, new Vector3(0, 0, -10));
        monster bomber = Fixtures.Foe(new Vector3(10, 0, 0), hp: 5), ghoul = Fixtures.Foe(new Vector3(-10, 0, 0), hp: 5);
        monster byBomber = Fixtures.Foe(new Vector3(11.2f, 0, 0)), byGhoul = Fixtures.Foe(new Vector3(-11.2f, 0, 0));
        // With the flags set above, the ghoul's death is expected to pay 5 + 300 gold and the
        // bomber's 5. Each bystander stands 1.2 m from its blaster.
        bomber.deathBoom = ghoul.ghoul = true;
        int gold = game.Gold;
        Engine.Step();
        Drop(ghoul, 10);
        // Unity's overloaded == reports a destroyed object as null, so this shows the ghoul was
        // removed at once.
        Assert.True(ghoul == null);                     // gone at once
        Assert.Equal(gold + 5 + 300, game.Gold);
        Assert.Equal(90, byGhoul.HP);                   // its blast: the hero's attack
        Drop(bomber, 10);
        Assert.Equal(gold + 5 + 300 + 5, game.Gold);
        // Two deaths at 5% of 100 each give the unit 10 mana.
        Assert.Equal(10, unit.mana);                    // 5% of 100 a death
        // This bomber's death is expected to leave four seven_mobShot(Clone) shots carrying its
        // damage of 7.
        Drop(Fixtures.Foe(new Vector3(0, 0, 20), hp: 5, damage: 7, prefab: game.mobs[24].prefab), 10);   // stage 6's bomber
        Engine.Run(2.1f);
        Assert.True(bomber == null);
        // The blast takes 2, 20% of the hero's attack of 10, consistent with the 10 the ghoul's
        // blast took.
        Assert.Equal(98, byBomber.HP);                  // its blast: 20% of the hero's attack
        Assert.Equal(4, Object.FindObjectsOfType<Attack_Player>().Count(a => a.name == "seven_mobShot(Clone)" && a.damage == 7));
    }

    [Fact]
    public void EnrageIceAndSignalledBlows()
    {
        Fixtures.Fight();
        var mobs = IngameScene.Game.mobs;
        monster rager = Fixtures.Foe(new Vector3(20, 0, 0), speed: 1, prefab: mobs[36].prefab);          // Ten_mobone
        Fixtures.Foe(new Vector3(-20, 0, 0), damage: 6, prefab: mobs[12].prefab);                       // four_mob1
        one_mob1 clubber = (one_mob1)Fixtures.Foe(new Vector3(0, 0, 1.4f), damage: 9, dis: 1.5f, prefab: mobs[0].prefab, cool: 0.5f);
        // 60 damage enrages the rager: speed 1 becomes 2 and the animator's Speed is set to 5.
        Drop(rager, 60);
        Assert.Equal(2, rager.Now_state.speed, 3);
        Assert.Equal(5, rager.anim.GetFloat("Speed"));
        Engine.Run(1.7f);
        // The clubber signals first: at 1.7 s the sign is up and the hero untouched. By 2.7 s the
        // blow of 9 has landed (91) and the sign is gone.
        Assert.True(clubber.sign.activeSelf);
        Assert.Equal(100, IngameScene.Hero.hp);
        Engine.Run(1);
        Assert.Equal(91, IngameScene.Hero.hp);
        Assert.False(clubber.sign.activeSelf);
        var shards = Object.FindObjectsOfType<des>().Where(d => d.name == "ice(Clone)").ToArray();
        Assert.Equal(3, shards.Length);                 // at 0, 1.2 and 2.4 s
        // Each shard carries four_mob1's damage of 6.
        Assert.All(shards, d => Assert.Equal(6, d.icedamage));
    }

    [Fact]
    public void ZonesBuffOrShieldAndALunge()
    {
        Fixtures.Fight();
        var mobs = IngameScene.Game.mobs;
        Fixtures.Foe(new Vector3(20, 0, 0), prefab: mobs[1].prefab);                                    // the aura mob
        Fixtures.Foe(new Vector3(-20, 0, 0), prefab: mobs[21].prefab);                                  // its thissix kin
        monster buffed = Fixtures.Foe(new Vector3(20, 0, 0), damage: 4), guarded = Fixtures.Foe(new Vector3(-20, 0, 0));
        three_mob3 lunger = (three_mob3)Fixtures.Foe(new Vector3(0, 0, 4), damage: 12, dis: 4, prefab: mobs[10].prefab, cool: 0.5f);
        Engine.Run(0.1f);
        // buffed shares the aura mob's position: 4 x 1.5 = 6. guarded shares its kin's position
        // and gets the shield, which it loses within 0.5 s of being moved 10 m away.
        Assert.Equal(6, buffed.Now_state.attackdamage, 3);     // x 1.5
        Assert.True(guarded.thisnotfating);
        Assert.True(guarded.shildeff.activeSelf);
        guarded.transform.position = new Vector3(-30, 0, 0);
        Engine.Run(0.5f);
        Assert.False(guarded.thisnotfating);
        Engine.Run(1.5f);                               // attacks at 1.5 s: a 0.3 s sign, then the lunge
        Assert.True(lunger.Dash.activeSelf);
        // The lunge of 12 takes the hero from 100 to 88.
        Assert.Equal(88, IngameScene.Hero.hp);
    }

    [Fact]
    public void ThreeBossRainDropsUntilNoMobIsLeft()
    {
        Fixtures.Fight();
        // The rain is instantiated from Three_Boss's skillonepre on its own. Drops appear within
        // 0.3 s, and once its only mob dies the rain is gone a step later.
        GameObject rain = IngameScene.Game.mobs[11].prefab.GetComponent<Three_Boss>().skillonepre;
        rain = Object.Instantiate(rain, new Vector3(20, 0, 0), Quaternion.identity);
        monster mob = Fixtures.Foe(new Vector3(40, 0, 0), hp: 10);
        Engine.Run(0.3f);
        Assert.True(GameObject.Find("drop(Clone)") != null);
        Drop(mob, 10);
        Engine.Step();
        Assert.True(rain == null);
    }

    [Fact]
    public void MobsStrikeTheCastleToGameOver()
    {
        Fixtures.Fight();
        Fixtures.Foe(IngameScene.Game.castle.transform.position + Vector3.forward, damage: 600, cool: 0.5f);   // at the castle
        Engine.Run(1.7f);
        // One 600 blow leaves the castle at 400 without game over. The next blow 1 s later brings
        // up GameoverUI.
        Assert.Equal(400, IngameScene.Game.castleSC.hp);
        Assert.False(IngameScene.Game.GameoverUI.activeSelf);
        Engine.Run(1);
        Assert.True(IngameScene.Game.GameoverUI.activeSelf);
    }

    [Fact]
    public void StayHitboxesHurtEachSecond()
    {
        Fixtures.Fight();
        monster mob = Fixtures.Foe(new Vector3(0, 0, 10));
        GameObject pool = IngameScene.Hitbox(new GameObject("pool"), Vector3.zero, Vector3.one).gameObject;
        pool.transform.position = mob.transform.position;
        attack_enemy a = pool.AddComponent<attack_enemy>();
        a.damage = 10;
        a.staydamage = true;
        a.knockback = false;
        // A stay hitbox hurts at 0, 1 and 2 s: 100 - 30 = 70.
        Engine.Run(2.1f);
        Assert.Equal(70, mob.HP);                       // at 0, 1 and 2 s
        pool.transform.position += new Vector3(0, 1000, 0);   // as des lifts a spent stay hitbox
        Engine.Run(2);
        Assert.Equal(70, mob.HP);
        // After the lift, no further damage lands and the mob's coroutine list is empty, so its
        // per-second damage loop ended.
        Assert.Empty(mob.runningCoroutine);
    }
}
