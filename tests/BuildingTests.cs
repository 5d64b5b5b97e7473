using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Buildings after a boss: the point grant opens the building panel, an offer is bought with the point through
// Realbuy, and the built building acts in the next wave.
public class BuildingTests : EngineTest
{
    static void Scene()
    {
        World.Build();
        World.Waves();
        World.Buildings();
    }

    // The boss wave ends: the point is granted and the building panel shows once the clear screen is closed.
    static BuildingManager BossCleared()
    {
        World.Field();
        World.Game.bossKill = true;
        World.Game.storeOn();
        Engine.Click(World.Game.Clear_state.GetComponentInChildren<Button>());
        return World.Game.buildingGet;
    }

    static void Buy(BudilingUI offer)
    {
        Engine.Click(offer.GetComponent<Button>());
        Engine.Click(World.RealbuyYes);
    }

    [Fact]
    public void ABossPointBuildsATowerThatShootsTheNextWavesMob()
    {
        Scene();
        Tower tower = World.Tower("첨탑", new Vector3(0, 0, 0));
        BudilingUI offer = World.Offer("첨탑", tower.gameObject);
        World.Start();

        BuildingManager panel = BossCleared();
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(1, panel.buildingPoint);
        Engine.Click(offer.GetComponent<Button>());
        Assert.True(panel.Realbuy.activeSelf);
        Engine.Click(World.RealbuyYes);
        Assert.Equal(0, panel.buildingPoint);
        Assert.True(offer.powerup && offer.powerongreen.activeSelf);
        Assert.True(tower.gameObject.activeInHierarchy);
        Engine.Click(World.BuildingNext);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(World.Store.gameObject.activeSelf);

        // The next wave: a mob in range takes the tower's shot (twice the hero's attack).
        World.Field();
        World.Hero.Now_state.attackdamage = 10;
        monster mob = World.Foe(new Vector3(5, 0, 5), hp: 100);
        Engine.Run(2);
        Assert.Equal(80, mob.HP);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HoverOrSelectShowsTheOffersTextsAndLeavingClearsThem()
    {
        Scene();
        BudilingUI offer = World.Offer("첨탑", World.Tower("첨탑", Vector3.zero).gameObject);
        Engine.AddString("MyTable", "첨탑", "zh-Hans", "Spire");
        Engine.AddString("MyTable", "첨탑_ex", "zh-Hans", "Shoots the nearest mob");
        World.Start();
        BuildingManager panel = BossCleared();

        Engine.PointerEnter(offer.gameObject);
        Assert.Equal(("Spire", "Shoots the nearest mob"), (panel.builduiname.text, panel.builduiex.text));
        Engine.PointerExit(offer.gameObject);
        Assert.Equal(("", ""), (panel.builduiname.text, panel.builduiex.text));
        Engine.Select(offer.gameObject);
        Assert.Equal("Spire", panel.builduiname.text);
        Engine.Deselect();
        Assert.Equal(("", ""), (panel.builduiname.text, panel.builduiex.text));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithoutAPointAnOfferOpensNomoneyAndABuiltOneNothing()
    {
        Scene();
        BudilingUI spire = World.Offer("첨탑", World.Tower("첨탑", Vector3.zero).gameObject);
        BudilingUI dark = World.Offer("어둠의 첨탑", World.Tower("어둠의 첨탑", Vector3.zero).gameObject);
        World.Start();
        BuildingManager panel = BossCleared();
        Buy(spire);

        Engine.Click(dark.GetComponent<Button>());
        Assert.True(panel.nomoney.activeSelf);
        Assert.False(panel.Realbuy.activeSelf);
        panel.nomoney.SetActive(false);
        Engine.Click(spire.GetComponent<Button>());
        Assert.False(panel.nomoney.activeSelf || panel.Realbuy.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AGrayOfferCannotBeBoughtUntilItsParentIsBuilt()
    {
        Scene();
        BudilingUI spire = World.Offer("첨탑", World.Tower("첨탑", Vector3.zero).gameObject);
        BudilingUI dark = World.Offer("어둠의 첨탑", World.Tower("어둠의 첨탑", Vector3.zero).gameObject, btnins: false);
        spire.childs.Add(dark.gameObject);
        World.Start();
        BuildingManager panel = BossCleared();
        Assert.Equal(Color.gray, dark.GetComponent<Button>().colors.normalColor);
        Engine.Click(dark.GetComponent<Button>());
        Assert.False(panel.Realbuy.activeSelf);

        Buy(spire);
        Engine.Click(World.BuildingNext);
        BossCleared();
        Assert.Equal(Color.white, dark.GetComponent<Button>().colors.normalColor);
        Buy(dark);
        Assert.True(dark.powerup && dark.thispre.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheBuiltWallTakesTheMobsHitsInsteadOfTheCastleUntilItFalls()
    {
        Scene();
        Wall_Buliding wall = World.Wall(new Vector3(20, 0, 0), 50);
        World.Game.wallbreak.transform.position = new Vector3(20, 0, 0);
        World.Game.wallbreak.SetActive(true);   // no wall yet
        BudilingUI offer = World.Offer("벽", wall.transform.parent.parent.gameObject);
        World.Start();
        BossCleared();
        Buy(offer);
        Assert.False(World.Game.wallbreak.activeSelf);
        Engine.Click(World.BuildingNext);

        World.Field();
        World.Foe(new Vector3(20, 0, 0.8f), damage: 20, cool: 0.5f);
        Engine.Run(4);
        Assert.Equal(-10, wall.hp);
        Assert.False(wall.transform.parent.gameObject.activeSelf);
        Assert.True(World.Game.wallbreak.activeSelf);
        Assert.Equal(World.Game.castleSC.hpMax, World.Game.castleSC.hp);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheHeroNeitherMovesNorTakesHitsWhileThePanelIsOpen()
    {
        Scene();
        World.Start();
        BossCleared();
        float hp = World.Hero.hp;
        Vector3 at = World.Hero.transform.position;
        Attack_Player hit = World.Obj("Hit").AddComponent<Attack_Player>();
        hit.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        hit.damage = 5;
        hit.transform.position = World.Hero.transform.position;
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(0.1f);
        Engine.SetAxis("Horizontal", 0);
        Assert.Equal(hp, World.Hero.hp);
        Assert.Equal(at, World.Hero.transform.position);

        Engine.Click(World.BuildingNext);
        World.Field();
        hit.gameObject.SetActive(false);
        Engine.Run(0.1f);
        hit.gameObject.SetActive(true);
        Engine.Run(0.1f);
        Assert.Equal(hp - 5, World.Hero.hp);
        Assert.Empty(Engine.Exceptions);
    }
}
