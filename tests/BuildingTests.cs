/*
 * Runs the building flow through the fixtures. Scene builds the stage and its waves. Each test
 * then adds offers or sets wave_count and calls Fixtures.Start itself. BossCleared turns the end
 * of a boss wave into an open building panel, and Buy spends the point on an offer through its
 * confirmation. Tests check the point spent, the built prefab, and what it does in the following
 * wave. Other tests check how the panel refuses an offer when no point is left, when it is already
 * built, or when its parent is unbuilt.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Buildings after a boss: the point grant opens the building panel, an offer is bought with the point through
// Realbuy, and the built building acts in the next wave.
public class BuildingTests : EngineTest
{
    /// <summary>
    /// Builds the default stage and its waves but does not start it, so a test can change offers or
    /// the wave count first.
    /// </summary>
    static void Scene()
    {
        Fixtures.Build();
        Fixtures.Waves();
    }

    // The boss wave ends: the point is granted and the building panel shows once the clear screen is closed.
    static BuildingManager BossCleared()
    {
        Fixtures.Field();
        // bossKill is set before storeOn, so storeOn closes a boss wave rather than an ordinary
        // one; the click on the first button under Clear_state closes the clear screen.
        IngameScene.Game.bossKill = true;
        IngameScene.Game.storeOn();
        Engine.Click(IngameScene.Game.Clear_state.GetComponentInChildren<Button>());
        return IngameScene.Game.buildingGet;
    }

    /// <summary>
    /// Two clicks: the offer opens the Realbuy confirmation and its yes button spends the point, so
    /// the offer must be one the panel will open Realbuy for.
    /// </summary>
    static void Buy(BudilingUI offer)
    {
        Engine.Click(offer.GetComponent<Button>());
        Engine.Click(IngameScene.RealbuyYes);
    }

    [Fact]
    public void ABossPointBuildsTheSpireThatShootsTheNextWavesMobs()
    {
        Scene();
        // Setting the waves a second time gives their mobs 100 HP, replacing the ones Scene made.
        Fixtures.Waves(hp: 100);
        // Set before Start, the same way the boss tests reach their boss wave with 4.
        IngameScene.Game.wave_count = 1;
        // The offer is found by its child name under buildingGet before the scene starts.
        BudilingUI offer = IngameScene.Game.buildingGet.transform.Find("첨탑").GetComponent<BudilingUI>();
        Fixtures.Start();

        BuildingManager panel = BossCleared();
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(1, panel.buildingPoint);
        // Buying takes two steps: the offer click only opens Realbuy, and the yes button takes the
        // point from 1 to 0.
        Engine.Click(offer.GetComponent<Button>());
        Assert.True(panel.Realbuy.activeSelf);
        Engine.Click(IngameScene.RealbuyYes);
        Assert.Equal(0, panel.buildingPoint);
        // powerup and the green mark flag the offer as built, and its thispre is now live in the
        // scene.
        Assert.True(offer.powerup && offer.powerongreen.activeSelf);
        Assert.True(offer.thispre.activeInHierarchy);
        // BuildingNext closes the panel and leaves the store open, from which the next wave
        // starts.
        Engine.Click(IngameScene.BuildingNext);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(IngameScene.Store.gameObject.activeSelf);

        // The next wave: its mobs walk past the spire and fall to its shots (twice the hero's attack) before the castle.
        Engine.Click(IngameScene.Game.Nextwavebtn.GetComponent<Button>());
        // Twelve seconds in, three mobs still stand; twenty more seconds and none are left, with
        // the castle at full hp.
        Engine.Run(12);
        Assert.Equal(3, IngameScene.Game.NowSpawnmobs.Count);
        Engine.Run(20);
        Assert.Empty(IngameScene.Game.NowSpawnmobs);
        Assert.Equal(IngameScene.Game.castleSC.hpMax, IngameScene.Game.castleSC.hp);
    }

    [Fact]
    public void ASpireWhoseMobFallsWhileItTurnsLooksForTheNext()
    {
        Fixtures.Fight();
        // The spire comes from the 첨탑 offer's building prefab and is switched on directly, with no
        // purchase.
        Tower spire = IngameScene.Game.buildingGet.transform.Find("첨탑").GetComponent<BudilingUI>().thisBuilding.thispre.GetComponent<Tower>();
        spire.gameObject.SetActive(true);
        monster ghoul = Fixtures.Foe(new Vector3(5, 0, 5), damage: 0);
        ghoul.ghoul = true;   // gone at once when it dies
        // A full AttackCool makes the spire ready to act on the next frame.
        spire.AttackCool = spire.AttackCool_Max;
        Engine.Step();        // the spire turns to it
        Assert.True(spire.attacknow);
        // The ghoul dies while the spire is still turning to it, and attacknow has to drop back
        // rather than stay on a target that is gone.
        Fixtures.Strike(ghoul, 1000);
        Engine.Run(0.2f);
        Assert.True(ghoul == null);
        Assert.False(spire.attacknow);
        // A second foe at the same spot is found and hit within 1.5 s.
        monster next = Fixtures.Foe(new Vector3(5, 0, 5), damage: 0);
        Engine.Run(1.5f);
        Assert.True(next.HP < 100);
    }

    [Fact]
    public void HoverOrSelectShowsTheOffersTextsAndLeavingClearsThem()
    {
        Scene();
        // Offer ties a 첨탑 button to a fresh Tower, and the zh-Hans strings give its name and its
        // _ex text.
        BudilingUI offer = IngameScene.Offer("첨탑", IngameScene.Tower("첨탑", Vector3.zero).gameObject);
        Engine.AddString("MyTable", "첨탑", "zh-Hans", "Spire");
        Engine.AddString("MyTable", "첨탑_ex", "zh-Hans", "Shoots the nearest mob");
        Fixtures.Start();
        BuildingManager panel = BossCleared();

        // Hover and selection fill the same two texts, and leaving either one empties both.
        Engine.PointerEnter(offer.gameObject);
        Assert.Equal(("Spire", "Shoots the nearest mob"), (panel.builduiname.text, panel.builduiex.text));
        Engine.PointerExit(offer.gameObject);
        Assert.Equal(("", ""), (panel.builduiname.text, panel.builduiex.text));
        Engine.Select(offer.gameObject);
        Assert.Equal("Spire", panel.builduiname.text);
        Engine.Deselect();
        Assert.Equal(("", ""), (panel.builduiname.text, panel.builduiex.text));
    }

    [Fact]
    public void WithoutAPointAnOfferOpensNomoneyAndABuiltOneNothing()
    {
        Scene();
        BudilingUI spire = IngameScene.Offer("첨탑", IngameScene.Tower("첨탑", Vector3.zero).gameObject);
        BudilingUI dark = IngameScene.Offer("어둠의 첨탑", IngameScene.Tower("어둠의 첨탑", Vector3.zero).gameObject);
        Fixtures.Start();
        BuildingManager panel = BossCleared();
        // The only point goes to the spire, so the dark offer that follows has nothing to pay
        // with.
        Buy(spire);

        Engine.Click(dark.GetComponent<Button>());
        Assert.True(panel.nomoney.activeSelf);
        Assert.False(panel.Realbuy.activeSelf);
        panel.nomoney.SetActive(false);
        // A built offer opens neither nomoney nor Realbuy.
        Engine.Click(spire.GetComponent<Button>());
        Assert.False(panel.nomoney.activeSelf || panel.Realbuy.activeSelf);
    }

    [Fact]
    public void AGrayOfferCannotBeBoughtUntilItsParentIsBuilt()
    {
        Scene();
        BudilingUI spire = IngameScene.Offer("첨탑", IngameScene.Tower("첨탑", Vector3.zero).gameObject);
        // btnins false leaves the dark offer gray, and adding it to spire.childs makes the spire
        // its parent.
        BudilingUI dark = IngameScene.Offer("어둠의 첨탑", IngameScene.Tower("어둠의 첨탑", Vector3.zero).gameObject, btnins: false);
        spire.childs.Add(dark.gameObject);
        Fixtures.Start();
        BuildingManager panel = BossCleared();
        Assert.Equal(Color.gray, dark.GetComponent<Button>().colors.normalColor);
        Engine.Click(dark.GetComponent<Button>());
        Assert.False(panel.Realbuy.activeSelf);

        // After the spire is built, BuildingNext and a second BossCleared grant a new point and
        // reopen the panel, where the child now shows white.
        Buy(spire);
        Engine.Click(IngameScene.BuildingNext);
        BossCleared();
        Assert.Equal(Color.white, dark.GetComponent<Button>().colors.normalColor);
        Buy(dark);
        Assert.True(dark.powerup && dark.thispre.activeSelf);
    }

    [Fact]
    public void ABossPointBuildsTheWallThatTheNextWavesMobsHitInsteadOfTheCastle()
    {
        Scene();
        IngameScene.Game.wave_count = 1;
        // wallbreak staying off after the purchase shows that the wall stands.
        Wall_Buliding wall = IngameScene.Game.Wall_B.GetComponent<Wall_Buliding>();
        Fixtures.Start();
        BossCleared();
        Buy(IngameScene.Game.buildingGet.transform.Find("벽").GetComponent<BudilingUI>());
        Assert.False(IngameScene.Game.wallbreak.activeSelf);
        Engine.Click(IngameScene.BuildingNext);

        // The next wave: its mobs stop at the wall and hit it, not the castle behind.
        Engine.Click(IngameScene.Game.Nextwavebtn.GetComponent<Button>());
        Engine.Run(40);
        // The wall has lost some hp but not all of it, and the castle has lost none.
        Assert.InRange(wall.hp, 1, wall.Maxhp - 1);
        Assert.Equal(IngameScene.Game.castleSC.hpMax, IngameScene.Game.castleSC.hp);
    }

    [Fact]
    public void TheHeroNeitherMovesNorTakesHitsWhileThePanelIsOpen()
    {
        Scene();
        Fixtures.Start();
        BossCleared();
        // While the panel is open, a 5-damage trigger on the hero and 0.1 s of full right input
        // change neither hp nor position.
        float hp = IngameScene.Hero.hp;
        Vector3 at = IngameScene.Hero.transform.position;
        Attack_Player hit = IngameScene.Obj("Hit").AddComponent<Attack_Player>();
        hit.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        hit.damage = 5;
        hit.transform.position = IngameScene.Hero.transform.position;
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(0.1f);
        Engine.SetAxis("Horizontal", 0);
        Assert.Equal(hp, IngameScene.Hero.hp);
        Assert.Equal(at, IngameScene.Hero.transform.position);

        Engine.Click(IngameScene.BuildingNext);
        Fixtures.Field();
        // Switching the hit off and on after the panel closes makes its trigger enter anew, so the
        // 5 is taken exactly once.
        hit.gameObject.SetActive(false);
        Engine.Run(0.1f);
        hit.gameObject.SetActive(true);
        Engine.Run(0.1f);
        Assert.Equal(hp - 5, IngameScene.Hero.hp);
    }
}
