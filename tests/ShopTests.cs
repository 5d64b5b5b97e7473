/*
 * Drives the in-game shop through a built scene: opening it at a wave's start and end, rolling
 * unit and item rows from rarity weights, buying, rerolls, locks, previews and the castle heal.
 * Tests either build and start the scene themselves or use the fixture that opens the shop, then
 * act through button clicks or direct calls on the store and read back gold, gems, rows and
 * panels. Goldset adds to the balance: 2999 then −2500 leaves 499. An opened shop therefore starts
 * from 0 gold, which is the base of each price check.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop: opening, buying units and items, rerolls, locks and the castle heal.
public class ShopTests : EngineTest
{
    /// <summary>
    /// Expected card price per rarity: 3000, 5000 and 8000 for the first three, and 20000 for
    /// anything else, which covers the boss rarity.
    /// </summary>
    static int Price(rare r) => r == rare.일반 ? 3000 : r == rare.희귀 ? 5000 : r == rare.전설 ? 8000 : 20000;

    /// <summary>
    /// Replaces the store's weight table: the weight at index i goes to the rarity whose enum value
    /// is i, so Weights(0, 1, 0) leaves only value 1 able to roll.
    /// </summary>
    static void Weights(params float[] w) =>
        IngameScene.Store.items = w.Select((x, i) => new storemanager.Weightedrare { rare = (rare)i, weight = x }).ToList();

    [Fact]
    public void TheShopOpensWithTimeStoppedRowsRolledAndTheStartBonusOnce()
    {
        Fixtures.Build();
        // With these bonuses the opening leaves 2000 gold, 6 gems and a unit in the first board
        // slot.
        StartManager.Instance.Start_gold = 2;
        StartManager.Instance.Start_jam = 3;
        StartManager.Instance.Start_unit = 1;
        Fixtures.Start();
        // The opening lands after a frame, so two steps run before any reading.
        Engine.Step(2);

        Assert.Equal(0, Time.timeScale);
        Assert.True(IngameScene.Store.stagecheckui.transform.GetChild(0).GetChild(0).gameObject.activeSelf);   // wave 0 marked, Luna's
        foreach (unit_storeui card in IngameScene.Store.unit_storeui)
        {
            Assert.NotEqual(rare.보스, card.thisunit.rare);
            Assert.Equal(Price(card.thisunit.rare), card.price);
            Assert.Equal(card.price.ToString(), card.pricetext.text);
        }
        Assert.Equal(3, IngameScene.Store.artifactUIs.Select(c => c.thisitem.Name).Distinct().Count());
        Assert.Equal(2000, IngameScene.Game.Gold);
        Assert.Equal(6, IngameScene.Game.Jam);
        Assert.NotEqual(string.Empty, IngameScene.Board.unitUIs[0].thisUnit.name);

        // The next opening (the wave's end): the castle heal is back, the start bonus is not granted again.
        IngameScene.Store.castleHealBTN.interactable = false;
        // With the heal button off and time set back to 1, the reopening has to restore both
        // itself; the unchanged 2000 gold shows the start bonus is not paid twice.
        IngameScene.Store.gameObject.SetActive(false);
        Time.timeScale = 1;
        IngameScene.Game.storeOM_Invoke();
        Engine.Step(2);
        Assert.True(IngameScene.Store.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(IngameScene.Store.castleHealBTN.interactable);
        Assert.Equal(2000, IngameScene.Game.Gold);
    }

    [Fact]
    public void UnitRarityFollowsTheWeightsAndBossesNeedTheirBossRushUnlock()
    {
        Fixtures.OpenShop();
        Weights(0, 1, 0);
        IngameScene.Store.setting();
        Assert.All(IngameScene.Store.unit_storeui, c => Assert.Equal(rare.희귀, c.thisunit.rare));
        Assert.Equal(5, IngameScene.Store.unit_storeui.Select(c => c.thisunit.name).Distinct().Count());   // more than 4 to pick: no twice

        Weights(0, 0, 0, 1);   // a boss roll with no boss unlocked falls back to a legendary
        IngameScene.Store.setting();
        Assert.All(IngameScene.Store.unit_storeui, c => Assert.Equal(rare.전설, c.thisunit.rare));

        // Saving this clear unlocks the boss, so the same boss-only weights now deal it on every
        // card at 20000.
        PlayerPrefs.SetInt("bossrush3", 1);
        IngameScene.Store.setting();
        Assert.All(IngameScene.Store.unit_storeui, c => Assert.Equal("unit23", c.thisunit.name));
        Assert.Equal(20000, IngameScene.Store.unit_storeui[0].price);

        Weights(0, 0, 0);   // no weight at all: common
        IngameScene.Store.setting();
        Assert.All(IngameScene.Store.unit_storeui, c => Assert.Equal(rare.일반, c.thisunit.rare));

        // The legendary shop: three legendaries share a job and a team with the units, each listed twice; the five cards
        // take them, some twice.
        IngameScene.Store.L_store = true;
        // Rows 16 to 18 of the unit table join the owned units, and the legendary shop then deals
        // only the three names checked next.
        foreach (int row in new[] { 16, 17, 18 }) IngameScene.Game.nowUnits.Add(IngameScene.Units.Unitystate[row]);
        IngameScene.Store.setting();
        Assert.All(IngameScene.Store.unit_storeui, c => Assert.Contains(c.thisunit.name, new[] { "기관사", "용병", "unit18" }));
    }

    [Fact]
    public void BuyingAUnitPaysAndPutsItInTheFirstFreeSlot()
    {
        Fixtures.OpenShop();
        IngameScene.Game.Goldset(10000);
        // A card of 5000 or less, so the 10000 balance always covers it.
        unit_storeui card = IngameScene.Store.unit_storeui.First(c => c.price <= 5000);
        float price = card.price;
        Assert.True(Engine.Click(card.GetComponent<Button>()));
        Assert.True(IngameScene.Store.RealBuy.activeSelf);
        // Clicking the card only opens the confirm panel; the purchase happens on confirm.
        Assert.True(Engine.Click(IngameScene.UnitCardConfirm));

        Assert.Equal(10000 - price, IngameScene.Game.Gold);
        Assert.False(card.gameObject.activeSelf);
        unitUI slot = IngameScene.Board.unitUIs[0];
        Assert.Equal(card.thisunit.name, slot.thisUnit.name);
        // The slot holds a different unit object with the same name as the card's.
        Assert.NotSame(card.thisunit, slot.thisUnit);
        Assert.Same(slot, slot.C_unitUI.C_unitUI);   // its fusion-screen twin
        Assert.False(IngameScene.Board.gameObject.activeSelf);
        Assert.True(IngameScene.Store.gameObject.activeSelf);
    }

    [Fact]
    public void WithTheBoardViewOnABoughtUnitGoesStraightToPlacement()
    {
        Fixtures.OpenShop();
        IngameScene.Game.Goldset(10000);
        // Turns the board view on before buying, which changes where the confirm sends the unit.
        IngameScene.Store.boardcheck();
        unit_storeui card = IngameScene.Store.unit_storeui.First(c => c.price <= 5000);
        Engine.Click(card.GetComponent<Button>());
        Engine.Click(IngameScene.UnitCardConfirm);

        Assert.False(IngameScene.Store.gameObject.activeSelf);
        Assert.True(IngameScene.Board.gameObject.activeSelf);
        Assert.True(IngameScene.Board.Eqstart);
        Assert.Equal(card.thisunit.name, IngameScene.Board.selectunit.name);
        Assert.True(IngameScene.Board.batch.activeSelf);
    }

    [Fact]
    public void WithoutEnoughMoneyNothingIsBoughtOrRerolled()
    {
        Fixtures.OpenShop();
        // 2999 is one below the cheapest price of 3000.
        IngameScene.Game.Goldset(2999);
        IngameScene.Game.JamSet(1);
        var units = IngameScene.Store.unit_storeui.Select(c => c.thisunit).ToList();
        var items = IngameScene.Store.artifactUIs.Select(c => c.thisitem).ToList();
        Engine.Click(IngameScene.Store.unit_storeui[0].GetComponent<Button>());
        Assert.True(IngameScene.Store.NoGoldui.activeSelf);
        Assert.False(IngameScene.Store.RealBuy.activeSelf);
        IngameScene.Store.NoGoldui.SetActive(false);

        // 2999 − 2500 leaves 499, one short of the 500 unit reroll and far from the 3000 heal; one
        // gem is short of the two an item reroll costs.
        IngameScene.Game.Goldset(-2500);
        IngameScene.Store.reroll();
        Assert.True(IngameScene.Store.NoGoldui.activeSelf);
        IngameScene.Store.NoGoldui.SetActive(false);
        IngameScene.Store.itemreroll();
        Assert.True(IngameScene.Store.NoGoldui.activeSelf);
        IngameScene.Store.NoGoldui.SetActive(false);
        IngameScene.Store.CastleHeal();
        Assert.True(IngameScene.Store.NoGoldui.activeSelf);

        Assert.Equal(499, IngameScene.Game.Gold);
        Assert.Equal(1, IngameScene.Game.Jam);
        // Nothing changed hands: rows, balances and board all match what they were before.
        Assert.Equal(units, IngameScene.Store.unit_storeui.Select(c => c.thisunit));
        Assert.Equal(items, IngameScene.Store.artifactUIs.Select(c => c.thisitem));
        Assert.Empty(IngameScene.Board.unitUIs.Where(u => u.thisUnit.name != string.Empty));
    }

    [Fact]
    public void RerollsRollTheRowAgainForGoldOrGems()
    {
        Fixtures.OpenShop();
        IngameScene.Game.Goldset(10000);
        IngameScene.Game.JamSet(2);
        unit_storeui bought = IngameScene.Store.unit_storeui[0];
        Engine.Click(bought.GetComponent<Button>());
        Engine.Click(IngameScene.UnitCardConfirm);
        // Read after the purchase, so the reroll's own cost is measured alone.
        float gold = IngameScene.Game.Gold;
        var units = IngameScene.Store.unit_storeui.Select(c => c.thisunit).ToList();
        var items = IngameScene.Store.artifactUIs.Select(c => c.thisitem).ToList();

        IngameScene.Store.reroll();
        Assert.Equal(gold - 500, IngameScene.Game.Gold);
        // A reroll also refills the spot of the card that was bought.
        Assert.True(bought.gameObject.activeSelf);
        // Each card gets a new unit object, compared by reference.
        Assert.All(units.Zip(IngameScene.Store.unit_storeui), p => Assert.NotSame(p.First, p.Second.thisunit));
        IngameScene.Store.itemreroll();
        // Two gems down to zero: an item reroll costs 2.
        Assert.Equal(0, IngameScene.Game.Jam);
        Assert.All(items.Zip(IngameScene.Store.artifactUIs), p => Assert.NotSame(p.First, p.Second.thisitem));
    }

    [Fact]
    public void ALockedRowIsKeptAtTheNextOpening()
    {
        Fixtures.OpenShop();
        // Locks the unit row only; the lock sprite and effect show it.
        IngameScene.Store.unitlockui();
        Assert.Same(IngameScene.Store.lockon, IngameScene.Store.unit_lockuiimg.sprite);
        Assert.True(IngameScene.Store.lockeff_unit.activeSelf);
        var units = IngameScene.Store.unit_storeui.Select(c => c.thisunit).ToList();
        var items = IngameScene.Store.artifactUIs.Select(c => c.thisitem).ToList();
        IngameScene.Store.gameObject.SetActive(false);
        // Reopened as at a wave's end: the locked units stay, and the unlocked items are dealt
        // again.
        IngameScene.Game.storeOM_Invoke();
        Engine.Step(2);
        Assert.Equal(units, IngameScene.Store.unit_storeui.Select(c => c.thisunit));
        Assert.All(items.Zip(IngameScene.Store.artifactUIs), p => Assert.NotSame(p.First, p.Second.thisitem));

        // Calling the lock methods again toggles them: units are unlocked and items locked, so the
        // next opening swaps which row is kept.
        IngameScene.Store.unitlockui();
        IngameScene.Store.Itemlockui();
        items = IngameScene.Store.artifactUIs.Select(c => c.thisitem).ToList();
        IngameScene.Store.gameObject.SetActive(false);
        IngameScene.Game.storeOM_Invoke();
        Engine.Step(2);
        Assert.All(units.Zip(IngameScene.Store.unit_storeui), p => Assert.NotSame(p.First, p.Second.thisunit));
        Assert.Equal(items, IngameScene.Store.artifactUIs.Select(c => c.thisitem));
    }

    [Fact]
    public void HoveringAUnitCardShowsItsPreviewAndTheSynergyIconSwapsItOut()
    {
        Fixtures.OpenShop();
        storemanager S = IngameScene.Store;
        Engine.PointerEnter(S.unit_storeui[0].gameObject);
        Assert.True(S.Exui.gameObject.activeInHierarchy);
        Assert.Equal(S.unit_storeui[0].thisunit.name, S.Exui.Name.text);
        GameObject icon = Object.FindObjectOfType<synergy_Icon>().gameObject;
        // Entering a synergy icon replaces the card preview with the synergy panel, and leaving it
        // hides that panel.
        Engine.PointerEnter(icon);
        Assert.False(S.Exui.gameObject.activeSelf);
        Assert.True(S.Synegyui.activeInHierarchy);
        Engine.PointerExit(icon);
        Assert.False(S.Synegyui.activeSelf);
    }

    [Fact]
    public void TheCastleHealFillsCastleAndHeroOncePerShop()
    {
        Fixtures.OpenShop();
        // A cap of 500 and a hero maximum of 100, both well above current hp, so the fill is
        // visible.
        IngameScene.Game.castleSC.hpMax = 500;
        IngameScene.Game.castleSC.hp = 20;
        IngameScene.Hero.Now_state.hp = 100;
        IngameScene.Hero.hp = 1;
        IngameScene.Game.Goldset(7000);
        IngameScene.Store.CastleHeal();
        Assert.Equal(500, IngameScene.Game.castleSC.hp);
        Assert.Equal(100, IngameScene.Hero.hp);
        // 7000 − 4000: the heal costs 3000.
        Assert.Equal(4000, IngameScene.Game.Gold);
        // After one heal in this opening the button can no longer be clicked.
        Assert.False(Engine.Click(IngameScene.Store.castleHealBTN));
    }
}
