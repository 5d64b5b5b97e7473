/*
 * Tests of the hero that drive it only through the engine's simulated input (axes, keys, mouse
 * buttons) and clock (Engine.Step for frames, Engine.Run for seconds), then read positions, HP,
 * layers and the spawned shot clones. Most start from Fixtures.Fight, which closes the shop, sets
 * time running, turns the wave on and puts the cursor ahead of the hero so swings face +z. The
 * timed weapons start from Fixtures.Build instead and open a wave by its button. The hero, the
 * game and the managers are the shared statics of IngameScene, reset before each test by
 * EngineTest, which also fails a test if any script threw.
 */
using System.Linq;
using DamageNumbersPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The hero: moving, the swing combo, the dash, the skills and weapons, taking hits.
public class HeroTests : EngineTest
{
    [Fact]
    public void AxesMoveAndTurnTheHeroUnlessHeld()
    {
        Fixtures.Fight();
        Player hero = IngameScene.Hero;
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(1);
        // speed 5 is pulled toward 9: lerp(5, 9, 5/9) = 7.2 a second
        Assert.InRange(hero.transform.position.x, 6.8f, 7.4f);
        // Facing +x is a yaw of 90; the range allows for the turn still easing in.
        Assert.InRange(hero.transform.eulerAngles.y, 85, 95);
        Assert.True(hero.anim.GetBool("Run"));

        // With the time scale at zero the half second moves nothing, so the position must match
        // exactly.
        Time.timeScale = 0;
        Vector3 at = hero.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(at, hero.transform.position);
        Time.timeScale = 1;
        IngameScene.Game.cutstart = true;
        // The velocity is zeroed before each check so drift left over from the earlier run can't
        // move him while a cutscene or a hit holds him.
        hero.playerrid.velocity = Vector3.zero;
        Engine.Run(0.3f);
        Assert.Equal(at, hero.transform.position);
        IngameScene.Game.cutstart = false;
        hero.hit = true;
        hero.playerrid.velocity = Vector3.zero;
        Engine.Run(0.3f);
        Assert.Equal(at, hero.transform.position);
    }

    [Fact]
    public void SpaceDashesOnARefillingChargeAndWeaponSixFires()
    {
        Fixtures.Fight(weapon: 6);
        Player hero = IngameScene.Hero;
        hero.weapon_6_pre = IngameScene.Shot<attack_enemy>("weapon6");
        // A one-second refill lets the spent charge come back within the one-second run below.
        hero.dashtimeMax = 1;
        Engine.SetAxis("Horizontal", 1);
        Engine.Press(KeyCode.Space);
        // One frame after Space, one of the two charges Fight gave is spent and the hero sits on
        // layer 15 until the dash ends.
        Engine.Step();
        Assert.Equal(1, hero.dashcount);
        Assert.Equal(15, hero.gameObject.layer);
        Engine.Run(0.2f);
        Assert.InRange(hero.transform.position.x, 8.5f, 10.5f);   // 3000 force for 0.15 s: 9 m
        Assert.Equal(11, hero.gameObject.layer);
        // Single also fails if the dash fired none or more than one weapon-6 shot.
        Assert.Equal(10, Object.FindObjectsOfType<attack_enemy>().Single(a => a.name == "weapon6(Clone)").damage);
        Engine.Run(1);
        Assert.Equal(2, hero.dashcount);
    }

    [Fact]
    public void LunaSkillsAnAreaShotAndAReturningThrow()
    {
        Fixtures.Fight(weapon: 10);
        Player hero = IngameScene.Hero;
        GameObject boom = IngameScene.Blast("boom", 8, 0.2f);
        hero.Luna_Qskillpre = IngameScene.Timed(IngameScene.Shot<des>("LunaQ", false, 8), 0.1f, boom);
        hero.Luna_Mouseskillpre = IngameScene.Shot<lunaskill>("LunaM");
        hero.Luna_Mouseskillpre.AddComponent<attack_enemy>();
        hero.weapon_10_pre = Engine.NewPrefab("weapon10");
        // Damage 0 keeps the mob from hurting the hero, so only the skills change HP.
        monster mob = Fixtures.Foe(new Vector3(0, 0, 3), hp: 200, damage: 0);
        // After 1.1 s the Q skill is ready, which shows as its effect object being on.
        Engine.Run(1.1f);
        Assert.True(hero.Qskilleff.activeSelf);
        Engine.Press(KeyCode.Q);
        Engine.Step(2);
        // Precision 1: the cooldown fill is 1 to one decimal place right after the cast.
        Assert.Equal(1, hero.Qskillui.fillAmount, 1);
        Assert.False(hero.Qskilleff.activeSelf);
        Assert.NotNull(GameObject.Find("weapon10(Clone)"));
        Engine.Run(0.3f);
        Assert.Equal(170, mob.HP);                  // 3 x 10
        Engine.Press(KeyCode.Mouse1);
        Engine.Run(0.5f);
        Assert.Equal(150, mob.HP);                  // 2 x 10
        Assert.NotNull(Object.FindObjectOfType<lunaskill>());
        Engine.Run(1.5f);
        Assert.Null(Object.FindObjectOfType<lunaskill>());   // back at the hero
    }

    [Fact]
    public void SolarSkillsStrikeAtTheHeroAndEveryUnit()
    {
        Fixtures.Fight(charcount: 1);
        Player hero = IngameScene.Hero;
        hero.Solar_Qskillpre_real = IngameScene.Blast("sunQ", 4, 0.2f);
        hero.Solar_Mskillpre_real = IngameScene.Blast("sunM", 4, 0.2f);
        hero.Solar_Qskillpre.SetActive(false);   // the sun around him aside: only the skills strike
        // The unit stands at x 20, far from the hero, with a mob one metre from it, so only a
        // strike centred on the unit can reach that mob.
        Fixtures.Place(IngameScene.UnitPre<Unit>("u"), 0, new Vector3(20, 0, 0));
        monster atUnit = Fixtures.Foe(new Vector3(21, 0, 0), hp: 100, damage: 0);
        monster atHero = Fixtures.Foe(new Vector3(0, 0, 1.5f), hp: 100, damage: 0);
        Engine.Run(1.1f);
        Engine.Press(KeyCode.Mouse1);
        Engine.Run(0.1f);
        // Checked before the HP asserts so a script error in the skill is reported rather than a
        // wrong HP.
        NoErrors();
        // The M skill takes 20 from each mob, at the unit and at the hero alike.
        Assert.Equal(80, atUnit.HP);
        Assert.Equal(80, atHero.HP);
        Engine.Press(KeyCode.Q);
        Engine.Run(0.1f);
        Assert.Equal(50, atHero.HP);                 // the sun strike: 3 x 10
        Assert.Equal(3, hero.Solar_Qskillpre.GetComponent<attack_enemy>().damage, 3);   // the sun around him: 0.3 x
    }

    [Fact]
    public void SolarsSunBurnsAMobStandingInItOnceASecond()
    {
        Fixtures.Fight(charcount: 1);
        monster mob = Fixtures.Foe(new Vector3(2, 0, 0), hp: 100, damage: 0);
        // 1.5 s covers the entering tick and one more a second later: 100 − 3 − 3 = 94.
        Engine.Run(1.5f);
        Assert.Equal(94, mob.HP);   // 0.3 x his 10, on entering and a second later
    }

    [Fact]
    public void HitsShieldWarriorsReviveThenGameOver()
    {
        Fixtures.Fight();
        Player hero = IngameScene.Hero;
        // Two revives allowed; the first revive at 334 is expected to bring him back to 40.
        StartManager.Instance.Start_relive = 2;
        hero.shild.SetActive(true);
        Fixtures.Foe(new Vector3(0, 0, 0.8f), damage: 30);   // touches the hero: blocked
        Engine.Run(0.5f);
        // The shield takes the 30-point touch whole, and the block turns it off and sets No_Hit.
        Assert.Equal(100, hero.hp);
        Assert.Equal("Block!", DamageNumber.Spawned.Last().leftText);
        Assert.False(hero.shild.activeSelf);
        Assert.True(hero.No_Hit);

        GameObject shot = IngameScene.Shot<Attack_Player>("shot");
        // Spawns a shot of this damage on the hero and runs 0.4 s so it lands and the hit recovery
        // can pass.
        void Hit(float damage)
        {
            Object.Instantiate(shot, hero.transform.position, Quaternion.identity).GetComponent<Attack_Player>().damage = damage;
            Engine.Run(0.4f);
        }
        Hit(40);
        Assert.Equal(60, hero.hp);
        Assert.False(hero.No_Hit);
        hero.damage_Calculate(shot, 20, false, true);   // a hit its caller lets through counts once too
        Engine.Run(0.4f);
        Assert.Equal(40, hero.hp);
        // With the warrior job synergy on, the 40-point hit at 331 takes only 20.
        IngameScene.Game.synergyJobs.Find(j => j.job == Job.전사).check = true;
        Hit(40);
        Assert.Equal(20, hero.hp);
        // At 20 HP a 100-point hit is lethal and triggers the revive instead of the game-over
        // panel.
        Hit(100);
        Assert.Equal(40, hero.hp);                   // revived with 2 x 20% of 100
        Assert.False(IngameScene.Game.GameoverUI.activeSelf);
        // The next lethal hit isn't revived: the panel opens and time stops.
        Hit(100);
        Assert.True(IngameScene.Game.GameoverUI.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void HeldAttackSwingsTheComboThatHurtsAndKillsAMob()
    {
        Fixtures.Fight();
        monster mob = Fixtures.Foe(new Vector3(0, 0, 2), hp: 25, damage: 0);
        // The kill must lower the remaining-mob count by one: 5 to 4.
        float count = IngameScene.Game.Allwavecount = 5;
        Engine.SetMouseButton(0, true);
        // 0.45 s is enough for the first swing alone: 25 − 10 = 15.
        Engine.Run(0.45f);
        Assert.Equal(15, mob.HP);
        Assert.Equal(10, DamageNumber.Spawned.Last().number);
        Engine.Run(1.1f);                   // swings two and three (the second hitbox): 25 - 30 < 0
        Assert.True(mob.die);
        Assert.DoesNotContain(mob.gameObject, IngameScene.Game.NowSpawnmobs);
        Assert.Equal(count - 1, IngameScene.Game.Allwavecount);
        Assert.Equal("dead", mob.tag);
        Assert.False(mob.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody>().isKinematic);   // the ragdoll falls
        Engine.Run(0.7f);
        // A further 0.7 s reaches the fourth swing of the held combo.
        Assert.Equal(3, IngameScene.Hero.anim.GetInteger("attackRansint"));
        Assert.Equal(0, IngameScene.Hero.attackcombocount);   // the fourth swing wraps the combo
        Engine.Run(1.5f);
        // Unity's == on a destroyed object is true, so this checks the body has been destroyed 1.5
        // s later.
        Assert.True(mob == null);
        Engine.SetMouseButton(0, false);
        Engine.Run(1);
        Engine.SetAxis("RightStickHorizontal", 1);      // the right stick swings toward itself
        Engine.Run(0.3f);
        Assert.Equal(90, IngameScene.Hero.transform.eulerAngles.y, 1);
        Engine.SetAxis("RightStickHorizontal", 0);
        Engine.Run(1);
        Engine.Hold(KeyCode.JoystickButton2, true);     // a pad button swings with the stick idle: the facing stays
        Engine.Run(0.3f);
        Assert.Equal(90, IngameScene.Hero.transform.eulerAngles.y, 1);
    }
    // Weapons 1-9 but 6 (HeroTests above: 6, 10), each on the game's own trigger: a kill (1, on the 100th), a swing (2 on
    // the 10th, 7 on each, 9 by a 10% chance), Player.Start's loops (3 every 10 s, 4 every 2 s), the wave start (5, at the
    // castle), a skill (8 on the 5th, at the nearest mob, through its first child).
    [Theory]
    [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(7)] [InlineData(8)] [InlineData(9)]
    public void WeaponsProcOnTheirTriggers(int w)
    {
        // Weapons 3, 4 and 5 fire on timers or at the wave start, so they need the wave sheets and
        // a wave to open rather than a fight with a mob.
        bool timed = w is 3 or 4 or 5;
        // The weapon is set before Start, because Player.Start reads it to begin the timed loops.
        if (timed) { Fixtures.Build(); Fixtures.Waves(); IngameScene.Game.wave_count = 1; charmanager.Instance.myweapon = w; }
        else Fixtures.Fight(weapon: w);
        Player hero = IngameScene.Hero;
        GameObject pre = IngameScene.Shot<attack_enemy>("weapon" + w);
        // Weapon 8's damage is read through the proc's first child, so every proc prefab gets an
        // attack_enemy child.
        new GameObject("hit").AddComponent<attack_enemy>().transform.SetParent(pre.transform, false);
        // Reflection fills the public field weapon_1_pre to weapon_9_pre that matches w.
        typeof(Player).GetField($"weapon_{w}_pre").SetValue(hero, pre);
        // Instantiate names a copy with a "(Clone)" suffix, which tells the procs apart from the
        // prefab.
        GameObject[] Procs() => Object.FindObjectsOfType<attack_enemy>().Where(a => a.name == $"weapon{w}(Clone)").Select(a => a.gameObject).ToArray();
        Vector3 at = Vector3.zero;
        if (timed)
        {
            // Weapon 5 fires at the castle, so the castle is moved off the origin to make its
            // position show in the check at 424.
            IngameScene.Game.castle.transform.position = at = w == 5 ? new Vector3(10, 0, -10) : Vector3.zero;
            Fixtures.Start();
            // Start has already fired 3 and 4 once; 5 waits for the wave.
            Assert.Equal(w == 5 ? 0 : 1, Procs().Length);
            Engine.Click(IngameScene.Game.Nextwavebtn.GetComponent<Button>());
            Engine.Run(10.5f);
        }
        else if (w == 8)
        {
            // One short of five, so the next Q is the fifth cast.
            hero.weapon_8Count = 4;
            hero.Luna_Qskillpre = IngameScene.Blast("LunaQ");
            at = Fixtures.Foe(new Vector3(0, 0, 6), damage: 0).transform.position;
            Engine.Run(1.1f);
            Engine.Press(KeyCode.Q);
            Engine.Step(2);
        }
        else
        {
            // Both counters sit one short (the 10th swing, the 100th kill), so a single swing or
            // kill fires them.
            hero.weapontwoCount = 9;
            hero.weapononeCount = 99;
            // Half HP leaves room to see weapon 1's heal.
            hero.hp = 50;
            // A 5-HP mob dies on the first swing, which is weapon 1's kill trigger.
            Fixtures.Foe(new Vector3(0, 0, 2), hp: 5, damage: 0);
            Engine.SetMouseButton(0, true);
            Engine.Run(w == 9 ? 12 : 0.6f);   // ~40 swings for weapon 9's 10%
            Engine.SetMouseButton(0, false);
            // Weapon 1's procs and heal take longer to show, hence the 3.5 s wait.
            Engine.Run(w == 1 ? 3.5f : 0.1f);
            Assert.Equal(w == 1 ? 70 : 50, hero.hp);   // weapon 1 heals 20%
        }
        NoErrors();
        if (w == 9) Assert.NotEmpty(Procs());
        else Assert.Equal(w switch { 1 => 5, 3 => 2, 4 => 6, _ => 1 }, Procs().Length);
        GameObject proc = Procs()[0];
        Assert.Equal(w switch { 4 or 7 => 2, 5 => 5, 8 => 20, _ => 10 }, (w == 8 ? proc.transform.GetChild(0) : proc.transform).GetComponent<attack_enemy>().damage);
        if (w is 2 or 7) Assert.NotEqual(Vector3.zero, proc.GetComponent<Rigidbody>().velocity);   // thrown
        if (timed || w == 8) Assert.Equal(at, proc.transform.position);
    }
}
