using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop: opening, buying units and items, rerolls, locks and the castle heal.
public class ShopTests : EngineTest
{
    static int Price(rare r) => r == rare.일반 ? 3000 : r == rare.희귀 ? 5000 : r == rare.전설 ? 8000 : 20000;

    static void Weights(params float[] w) =>
        World.Store.items = w.Select((x, i) => new storemanager.Weightedrare { rare = (rare)i, weight = x }).ToList();

    [Fact]
    public void TheShopOpensWithTimeStoppedRowsRolledAndTheStartBonusOnce()
    {
        World.Build();
        World.Shop();
        StartManager.Instance.Start_gold = 2;
        StartManager.Instance.Start_jam = 3;
        StartManager.Instance.Start_unit = 1;
        World.Start();
        Engine.Step(2);

        Assert.Equal(0, Time.timeScale);
        foreach (unit_storeui card in World.Store.unit_storeui)
        {
            Assert.NotEqual(rare.보스, card.thisunit.rare);
            Assert.Equal(Price(card.thisunit.rare), card.price);
            Assert.Equal(card.price.ToString(), card.pricetext.text);
        }
        Assert.Equal(3, World.Store.artifactUIs.Select(c => c.thisitem.Name).Distinct().Count());
        Assert.Equal(2000, World.Game.Gold);
        Assert.Equal(6, World.Game.Jam);
        Assert.NotEqual(string.Empty, World.Board.unitUIs[0].thisUnit.name);

        // The next opening (the wave's end): the castle heal is back, the start bonus is not granted again.
        World.Store.castleHealBTN.interactable = false;
        World.Store.gameObject.SetActive(false);
        Time.timeScale = 1;
        World.Game.storeOM_Invoke();
        Engine.Step(2);
        Assert.True(World.Store.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(World.Store.castleHealBTN.interactable);
        Assert.Equal(2000, World.Game.Gold);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UnitRarityFollowsTheWeightsAndBossesNeedTheirBossRushUnlock()
    {
        World.OpenShop();
        Weights(0, 1, 0);
        World.Store.setting();
        Assert.All(World.Store.unit_storeui, c => Assert.Equal(rare.희귀, c.thisunit.rare));
        Assert.Equal(5, World.Store.unit_storeui.Select(c => c.thisunit.name).Distinct().Count());   // more than 4 to pick: no twice

        Weights(0, 0, 0, 1);   // a boss roll with no boss unlocked falls back to a legendary
        World.Store.setting();
        Assert.All(World.Store.unit_storeui, c => Assert.Equal(rare.전설, c.thisunit.rare));

        PlayerPrefs.SetInt("bossrush3", 1);
        World.Store.setting();
        Assert.All(World.Store.unit_storeui, c => Assert.Equal("unit23", c.thisunit.name));
        Assert.Equal(20000, World.Store.unit_storeui[0].price);

        Weights(0, 0, 0);   // no weight at all: common
        World.Store.setting();
        Assert.All(World.Store.unit_storeui, c => Assert.Equal(rare.일반, c.thisunit.rare));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BuyingAUnitPaysAndPutsItInTheFirstFreeSlot()
    {
        World.OpenShop();
        World.Game.Goldset(10000);
        unit_storeui card = World.Store.unit_storeui.First(c => c.price <= 5000);
        float price = card.price;
        Assert.True(Engine.Click(card.GetComponent<Button>()));
        Assert.True(World.Store.RealBuy.activeSelf);
        Assert.True(Engine.Click(World.UnitCardConfirm));

        Assert.Equal(10000 - price, World.Game.Gold);
        Assert.False(card.gameObject.activeSelf);
        unitUI slot = World.Board.unitUIs[0];
        Assert.Equal(card.thisunit.name, slot.thisUnit.name);
        Assert.NotSame(card.thisunit, slot.thisUnit);
        Assert.Same(slot, slot.C_unitUI.C_unitUI);   // its fusion-screen twin
        Assert.False(World.Board.gameObject.activeSelf);
        Assert.True(World.Store.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithTheBoardViewOnABoughtUnitGoesStraightToPlacement()
    {
        World.OpenShop();
        World.Game.Goldset(10000);
        World.Store.boardcheck();
        unit_storeui card = World.Store.unit_storeui.First(c => c.price <= 5000);
        Engine.Click(card.GetComponent<Button>());
        Engine.Click(World.UnitCardConfirm);

        Assert.False(World.Store.gameObject.activeSelf);
        Assert.True(World.Board.gameObject.activeSelf);
        Assert.True(World.Board.Eqstart);
        Assert.Equal(card.thisunit.name, World.Board.selectunit.name);
        Assert.True(World.Board.batch.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithoutEnoughMoneyNothingIsBoughtOrRerolled()
    {
        World.OpenShop();
        World.Game.Goldset(2999);
        World.Game.JamSet(1);
        var units = World.Store.unit_storeui.Select(c => c.thisunit).ToList();
        var items = World.Store.artifactUIs.Select(c => c.thisitem).ToList();
        Engine.Click(World.Store.unit_storeui[0].GetComponent<Button>());
        Assert.True(World.Store.NoGoldui.activeSelf);
        Assert.False(World.Store.RealBuy.activeSelf);
        World.Store.NoGoldui.SetActive(false);

        World.Game.Goldset(-2500);
        World.Store.reroll();
        Assert.True(World.Store.NoGoldui.activeSelf);
        World.Store.NoGoldui.SetActive(false);
        World.Store.itemreroll();
        Assert.True(World.Store.NoGoldui.activeSelf);
        World.Store.NoGoldui.SetActive(false);
        World.Store.CastleHeal();
        Assert.True(World.Store.NoGoldui.activeSelf);

        Assert.Equal(499, World.Game.Gold);
        Assert.Equal(1, World.Game.Jam);
        Assert.Equal(units, World.Store.unit_storeui.Select(c => c.thisunit));
        Assert.Equal(items, World.Store.artifactUIs.Select(c => c.thisitem));
        Assert.Empty(World.Board.unitUIs.Where(u => u.thisUnit.name != string.Empty));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RerollsRollTheRowAgainForGoldOrGems()
    {
        World.OpenShop();
        World.Game.Goldset(10000);
        World.Game.JamSet(2);
        unit_storeui bought = World.Store.unit_storeui[0];
        Engine.Click(bought.GetComponent<Button>());
        Engine.Click(World.UnitCardConfirm);
        float gold = World.Game.Gold;
        var units = World.Store.unit_storeui.Select(c => c.thisunit).ToList();
        var items = World.Store.artifactUIs.Select(c => c.thisitem).ToList();

        World.Store.reroll();
        Assert.Equal(gold - 500, World.Game.Gold);
        Assert.True(bought.gameObject.activeSelf);
        Assert.All(units.Zip(World.Store.unit_storeui), p => Assert.NotSame(p.First, p.Second.thisunit));
        World.Store.itemreroll();
        Assert.Equal(0, World.Game.Jam);
        Assert.All(items.Zip(World.Store.artifactUIs), p => Assert.NotSame(p.First, p.Second.thisitem));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALockedRowIsKeptAtTheNextOpening()
    {
        World.OpenShop();
        World.Store.unitlockui();
        Assert.Same(World.Store.lockon, World.Store.unit_lockuiimg.sprite);
        Assert.True(World.Store.lockeff_unit.activeSelf);
        var units = World.Store.unit_storeui.Select(c => c.thisunit).ToList();
        var items = World.Store.artifactUIs.Select(c => c.thisitem).ToList();
        World.Store.gameObject.SetActive(false);
        World.Game.storeOM_Invoke();
        Engine.Step(2);
        Assert.Equal(units, World.Store.unit_storeui.Select(c => c.thisunit));
        Assert.All(items.Zip(World.Store.artifactUIs), p => Assert.NotSame(p.First, p.Second.thisitem));

        World.Store.unitlockui();
        World.Store.Itemlockui();
        items = World.Store.artifactUIs.Select(c => c.thisitem).ToList();
        World.Store.gameObject.SetActive(false);
        World.Game.storeOM_Invoke();
        Engine.Step(2);
        Assert.All(units.Zip(World.Store.unit_storeui), p => Assert.NotSame(p.First, p.Second.thisunit));
        Assert.Equal(items, World.Store.artifactUIs.Select(c => c.thisitem));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheCastleHealFillsCastleAndHeroOncePerShop()
    {
        World.OpenShop();
        World.Game.castleSC.hpMax = 500;
        World.Game.castleSC.hp = 20;
        World.Hero.Now_state.hp = 100;
        World.Hero.hp = 1;
        World.Game.Goldset(7000);
        World.Store.CastleHeal();
        Assert.Equal(500, World.Game.castleSC.hp);
        Assert.Equal(100, World.Hero.hp);
        Assert.Equal(4000, World.Game.Gold);
        Assert.False(Engine.Click(World.Store.castleHealBTN));
        Assert.Empty(Engine.Exceptions);
    }
}
