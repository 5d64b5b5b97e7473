/*
 * Each test starts a fight through Fixtures.Fight, then places units, foes, towers or bare
 * hitboxes and runs the engine for set times. It then checks hp, mana, gold or positions. The run
 * times sit on either side of the behaviours' own delays, so a check falls just before or just
 * after an effect. Damage figures rest on foes of 100 HP and a hero attack of 10, as the traced
 * numbers in the comments show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Pickups and zones, towers, the wall and the curse field, the pet and the followers.
public class CombatTests : EngineTest
{
    [Fact]
    public void CoinsHomeInAndPayAndAShopkeeperDropsOne()
    {
        Fixtures.Fight();
        GameManager game = IngameScene.Game;
        IngameScene.Units.Unitystate[0].mana = 10;
        storeman shopkeeper = Fixtures.Place(Fixtures.Kind<storeman>(), 0, new Vector3(3, 0, 0));
        Fixtures.Foe(new Vector3(3, 0, 3), damage: 0);
        // A coin from the shopkeeper's goldpre, marked as jam, so it pays into Jam and not Gold.
        Gold gem = Object.Instantiate(shopkeeper.goldpre, new Vector3(-3, 0, 0), Quaternion.identity).GetComponent<Gold>();
        gem.jam = true;
        int gold = game.Gold, jam = game.Jam;
        // The jam is still flying at 0.9 s and has been paid by 1.5 s, and its coin object is gone
        // by then.
        Engine.Run(0.9f);
        Assert.Equal(jam, game.Jam);
        Engine.Run(0.6f);
        Assert.Equal(jam + 1, game.Jam);
        Assert.Equal(9, game.MaxJam);
        Assert.True(gem == null);
        Engine.Run(2);                                 // the skill at 2 s drops a coin of its own
        // The shopkeeper's own coin adds 5 to Gold and takes the same 5 from storemanMax's 3000.
        Assert.Equal(gold + 5, game.Gold);
        Assert.Equal(3000 - 5, game.storemanMax);
        Assert.Equal(1, game.newStoremanCount);
    }

    [Fact]
    public void ManaZonesAndAPipeWrench()
    {
        Fixtures.Fight();
        // The two units sit 10 apart, so each one stands in only one zone.
        Unit a = Fixtures.Place(IngameScene.UnitPre<Unit>("u"), 0, new Vector3(10, 0, 0)), b = Fixtures.Place(IngameScene.UnitPre<Unit>("u"), 1, new Vector3(20, 0, 0));
        Engine.Step();
        IngameScene.Hitbox(new GameObject("plus", typeof(manaplus)), Vector3.zero, Vector3.one).transform.position = a.transform.position;
        var spring = IngameScene.Hitbox(new GameObject("spring", typeof(fant_skill)), Vector3.zero, Vector3.one);
        spring.transform.position = b.transform.position;
        spring.GetComponent<fant_skill>().plusmana = 0.1f;
        monster mob = Fixtures.Foe(new Vector3(0, 0, 10), damage: 0, speed: 3);
        var wrench = IngameScene.Hitbox(new GameObject("wrench", typeof(this_pipe_wrench)), Vector3.zero, Vector3.one);
        wrench.transform.position = mob.transform.position;
        // fainting_Time 1 bounds the stun: the foe is still stunned and unmoved at 0.9 s and free
        // at 1.2 s.
        wrench.GetComponent<this_pipe_wrench>().fainting_Time = 1;
        wrench.GetComponent<this_pipe_wrench>().thisshild = true;   // pushes along its forward, +z
        Engine.Run(0.5f);
        Assert.Equal(10, a.mana);                       // 10% of 100 once
        Assert.InRange(b.mana, 4.5f, 5.5f);             // 10% of 100 a second
        Assert.True(mob.fainting);
        Assert.True(mob.Fainting_Star.activeSelf);
        Assert.InRange(mob.transform.position.z, 12.5f, 13.5f);   // 800 force for 0.2 s
        Vector3 at = mob.transform.position;
        Engine.Run(0.4f);
        Assert.Equal(at, mob.transform.position);
        Engine.Run(0.3f);
        Assert.False(mob.fainting);
    }

    [Fact]
    public void TowersShootByTheirKind()
    {
        Fixtures.Fight();
        // The towers stand far apart so each foe meets one tower: near and far face the dark tower
        // at z -5, and the other two face the towers at x 30 and -30.
        Tower dark = IngameScene.Tower("어둠의 첨탑", new Vector3(0, 0, -5));
        Tower dragon = IngameScene.Tower("고룡의 첨탑", new Vector3(30, 0, 0));
        dragon.Towerpre = IngameScene.Blast("fire", 2);
        Tower galaxy = IngameScene.Tower("은하의 첨탑", new Vector3(-30, 0, 0));
        galaxy.towerboom = IngameScene.Blast("nova", 6);
        // The hero's Q skill prefab is replaced by one holding only des, so pressing Q has
        // something to spawn.
        IngameScene.Hero.Luna_Qskillpre = Engine.NewPrefab("q").AddComponent<des>().gameObject;
        foreach (Tower t in new[] { dark, dragon, galaxy }) t.gameObject.SetActive(true);
        monster near = Fixtures.Foe(new Vector3(0, 0, 5), damage: 0), far = Fixtures.Foe(new Vector3(0, 0, 12), damage: 0);
        monster byDragon = Fixtures.Foe(new Vector3(40, 0, 0), damage: 0), byGalaxy = Fixtures.Foe(new Vector3(-31, 0, 0), damage: 0);
        // Activating the galaxy tower registers it on the hero as Tower_sliverha.
        Assert.Equal(galaxy.gameObject, IngameScene.Hero.Tower_sliverha);
        Engine.Run(1.5f);
        Assert.Equal(60, near.HP);                      // 2 x 10, x 2 for the dark tower
        // far stands 17 from the dark tower and takes nothing, while near, 10 away, is shot.
        Assert.Equal(100, far.HP);
        Assert.Equal(80, byDragon.HP);                  // struck where it stands
        Engine.Press(KeyCode.Q);                        // a hero skill sets off the galaxy tower
        Engine.Run(0.1f);
        Assert.True(byGalaxy.HP <= 80);                 // its own shots (20) and the nova (10)
        Assert.Contains(DamageNumbersPro.DamageNumber.Spawned, d => d.number == 10);
    }

    [Fact]
    public void TheWallFallsToHitsAndShocksOnSwings()
    {
        Fixtures.Fight();
        Wall_Buliding wall = IngameScene.Game.Wall_B.GetComponent<Wall_Buliding>();
        wall.transform.parent.parent.gameObject.SetActive(true);
        Assert.False(IngameScene.Game.wallbreak.activeSelf);
        monster mob = Fixtures.Foe(wall.transform.position + new Vector3(0, 0, -1), damage: 0);
        IngameScene.Hero.wallele = true;
        Engine.SetMouseButton(0, true);
        Engine.Run(0.3f);
        Engine.SetMouseButton(0, false);
        Assert.Equal(90, mob.HP);
        GameObject shot = IngameScene.Shot<Attack_Player>("shot");
        // Two 250-damage shots, two frames apart, so each one lands as its own hit.
        for (int i = 0; i < 2; i++)
        {
            Object.Instantiate(shot, wall.transform.position, Quaternion.identity).GetComponent<Attack_Player>().damage = 250;
            Engine.Step(2);
        }
        Assert.True(IngameScene.Game.wallbreak.activeSelf);
        // A broken wall shows wallbreak and hides the wall's parent.
        Assert.False(wall.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void GravityFieldsSlowTheHeroInside()
    {
        Fixtures.Fight();
        // gravit_C 0.5 halves the hero's speed inside a field, from 5 to 2.5, once Gravite has
        // placed one within 10.1 s.
        IngameScene.Game.gravit_C = 0.5f;
        IngameScene.Game.StartCoroutine("Gravite");
        Engine.Run(10.1f);
        Assert.Equal(2.5f, IngameScene.Hero.Now_state.speed, 3);
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(1.5f);                               // out of the field: the slow lapses
        Assert.Equal(5, IngameScene.Hero.Now_state.speed, 3);
    }

    [Fact]
    public void ThePetAndFollowers()
    {
        Fixtures.Fight();
        GameObject pet = Engine.NewPrefab("pet");
        pet.AddComponent<Rigidbody>();
        new GameObject("model", typeof(Animator)).transform.SetParent(pet.transform, false);
        this_Pet p = pet.AddComponent<this_Pet>();
        // The prefab is set up before it is instantiated, so the clone carries dis,
        // attackspeedMax, followdis and attackpre.
        p.dis = 6; p.attackspeedMax = 1; p.followdis = 1;
        p.attackpre = IngameScene.Shot<attack_enemy>("petshot");
        // It spawns 10 away from the hero, so it has to walk in past the foe at z 3.
        p = Object.Instantiate(pet, new Vector3(10, 0, 0), Quaternion.identity).GetComponent<this_Pet>();
        monster mob = Fixtures.Foe(new Vector3(0, 0, 3), damage: 0);
        Engine.Run(2);                                  // it stops for 0.5 s to shoot on the way
        Assert.InRange(Vector3.Distance(p.transform.position, IngameScene.Hero.transform.position), 1.5f, 2.2f);
        Assert.Equal(95, mob.HP);                       // half the hero's attack

        // The aura's single attack_enemy deals damage_Per of the hero's attack: 0.3 x 10 = 3.
        var aura = new GameObject("aura", typeof(attack_enemy)).AddComponent<follow>();
        aura.target = IngameScene.Hero.gameObject;
        aura.attack_Enemies = new[] { aura.GetComponent<attack_enemy>() };
        aura.damage_Per = 0.3f;
        // Placed with a last argument of 1, which its bar shows as the silver mark and not the
        // bronze one.
        Unit unit = Fixtures.Place(IngameScene.UnitPre<Unit>("u"), 0, new Vector3(5, 0, 5), 1);
        follow bar = unit.manabar.transform.root.GetComponent<follow>();
        // Holding Vertical keeps the hero moving, so the followers track a moving target.
        Engine.SetAxis("Vertical", 1);
        Engine.Run(0.5f);
        Assert.Equal(IngameScene.Hero.transform.position, aura.transform.position);
        Assert.Equal(3, aura.attack_Enemies[0].damage, 3);
        Assert.Equal(unit.transform.position + new Vector3(0, 0.5f, -0.8f), bar.transform.position);
        Assert.True(bar.silver.activeSelf);
        Assert.False(bar.bronz.activeSelf);
        // Turning the unit off hides its bar within one frame.
        unit.gameObject.SetActive(false);
        Engine.Step();
        Assert.False(bar.gameObject.activeSelf);
        var mark = new GameObject("mark").AddComponent<follow>();
        mark.target = mob.gameObject;
        Object.Destroy(mob.gameObject);
        Engine.Step(2);
        Assert.True(mark == null);                      // gone with its target
    }

    [Fact]
    public void DragonsAnswerSwingsAndTheConquerorDashes()
    {
        Fixtures.Fight();
        // The conqueror stands at x -20 and the shadow dragon at x 20, and only the skull at (3,
        // 0, 3) is close to the foe.
        Conqueror c = Fixtures.Place(Fixtures.Kind<Conqueror>(), 0, new Vector3(-20, 0, 0));
        SkullDragon sk = Fixtures.Place(Fixtures.Kind<SkullDragon>(), 1, new Vector3(3, 0, 3));
        ShadowDragon sh = Fixtures.Place(Fixtures.Kind<ShadowDragon>(), 2, new Vector3(20, 0, 0));
        monster mob = Fixtures.Foe(new Vector3(0, 0, 5), damage: 0);
        Engine.SetMouseButton(0, true);
        Engine.Run(0.3f);
        Engine.SetMouseButton(0, false);
        // A swing makes the shadow dragon's skill spawn at the origin.
        Assert.Equal(Vector3.zero, GameObject.Find(sh.skillpre.name + "(Clone)").transform.position);
        Engine.Run(0.3f);
        Assert.Equal(90, mob.HP);                       // the skull, before the dragon's own first shot
        Assert.Equal(45, sk.transform.eulerAngles.y, 1);
        Vector3 at = IngameScene.Hero.transform.position;
        Engine.Press(KeyCode.Space);
        Engine.Step();
        // Space sets off the conqueror's skill, spawned where the hero stood before the press.
        Assert.Equal(at, GameObject.Find(c.skillpre.name + "(Clone)").transform.position);
    }
}
