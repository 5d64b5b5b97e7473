/*
 * Tests of the item sheet, the shop's item cards and the effects items have once held, played
 * through the same clicks a player makes. Shop opens and rolls the shop with chosen rarity weights
 * and can force the first card through itemtest. Buy re-rolls with a named item on the first card
 * and clicks card then confirm, paying in Jam set beforehand. FightWith instead hands items
 * straight to ItemManager.GetItem in a running fight. The tests then check stats, prices, the draw
 * rules, items that fire on a situation (a swing, a hit, a dash, a spawn, a wave start) and the
 * tooltips.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests : EngineTest
{
    // The shop scene, its first card offering `first` (the shop's itemtest pick), Normal items drawn unless weights say
    // otherwise.
    static void Shop(string first = "")
    {
        Fixtures.Build();
        // Set before Start so the very first roll already puts this item on card 0.
        IngameScene.Store.itemtest = first;
        // Weights 1,0,0,0: only Normal items are drawn, so rolls stay predictable.
        IngameScene.ItemWeights(1, 0, 0, 0);
        Fixtures.Start();
        Engine.Step(2);
    }

    // The scene's sheet item of this name.
    static item Item(string name) => IngameScene.Items.items.Find(i => i.Name == name);

    // The shop rolls again with this item on its first card, and the hero buys it.
    static void Buy(string name)
    {
        IngameScene.Store.itemtest = name;
        // ItemSetting re-rolls the cards so card 0 picks up the new itemtest name; Click asserts
        // each button is clickable, so an unaffordable card fails the test.
        IngameScene.Store.ItemSetting();
        Click(IngameScene.Store.artifactUIs[0]);
        Click(IngameScene.BuyConfirm);
    }

    // A fight (shop closed, time running) with the hero holding these items of the sheet.
    static void FightWith(params string[] items)
    {
        Fixtures.Fight();
        IngameScene.ItemWeights(1, 0, 0, 0);
        foreach (string i in items) IngameScene.Items.GetItem(Item(i));
    }

    // ---- the item table and getting items ----

    [Fact]
    public void TheSheetRowsNameTheItemsWithTheirRarityAndSituation()
    {
        Fixtures.Build();
        Fixtures.Start();
        // Rows and items are compared in order as tuples: the name, the description as the name
        // plus "_ex", and rarity and situation as their enum names.
        Assert.Equal(IngameScene.ItemRows.Select(r => (r[0], r[0] + "_ex", r[1], r[2])),
            IngameScene.Items.items.Select(i => (i.Name, i.Ex, i.Rare.ToString(), i.situation.ToString())));
    }

    [Fact]
    public void ABoughtItemAppliesItsEffectAndFillsTheFirstInventorySlot()
    {
        Shop("작은 칼");
        IngameScene.Game.JamSet(5);
        ArtifactUI card = IngameScene.Store.artifactUIs[0];
        Engine.Click(card.GetComponent<Button>());
        Engine.Click(IngameScene.BuyConfirm);

        Assert.Equal(12f, IngameScene.Hero.Now_state.attackdamage, 3);   // the hero's 10 × 1.2
        // Paying spends the card's price from the 5 Jam set above.
        Assert.Equal(5 - card.price, IngameScene.Game.Jam);
        Assert.False(card.gameObject.activeSelf);
        itemUI slot = IngameScene.Items.ItemContent.GetChild(0).GetComponent<itemUI>();
        Assert.Equal("작은 칼", slot.thisitem.Name);
        // The slot holds an item object of its own, not the card's, though the icon at 493 is the
        // same sprite.
        Assert.NotSame(card.thisitem, slot.thisitem);
        Assert.True(slot.icon.enabled);
        Assert.Same(card.thisitem.icon, slot.icon.sprite);
        Assert.True(slot.backrare.gameObject.activeSelf);
        // The rarity colour of this item's back.
        Assert.Equal(IngameScene.Game.ColorHex("#00A7AB"), slot.backrare.color);
        itemUI next = IngameScene.Items.ItemContent.GetChild(1).GetComponent<itemUI>();
        Assert.False(next.icon.enabled);
        Assert.Null(next.thisitem);
    }

    [Fact]
    public void ASecondSmallMeatAddsItsOwn200HpOnly()
    {
        Shop();
        IngameScene.Game.JamSet(10);
        float hp = IngameScene.Hero.Now_state.hp;
        Buy("작은 고기");
        Buy("작은 고기");
        // Two small meats add 200 each, 400 in all; the second adds its own 200 and nothing more.
        Assert.Equal(hp + 400, IngameScene.Hero.Now_state.hp);
    }

    [Fact]
    public void StartingItemsAreDrawnByRarityWeightWithoutRepeatsAndTakeEffect()
    {
        Fixtures.Build();
        // Only Rare items are drawn, and Start_art 3 asks for three starting items.
        IngameScene.ItemWeights(0, 1, 0, 0);
        StartManager.Instance.Start_art = 3;
        IngameScene.Wake();   // the sheet on the items
        string[] left = { "낡은 동전", "분쇄자의 망치", "작은 칼" };   // the hero holds every other Rare item
        // With every other Rare held, the three draws can only be these three, each once.
        Fixtures.HoldAllBut(ItemRare.Rare, left);
        Engine.Step(3);

        // The last three held items are compared sorted, so the draw order doesn't count.
        Assert.Equal(left, IngameScene.Items.haveitems.TakeLast(3).Select(i => i.Name).OrderBy(n => n));
        // Build started the gold at 0, so the 3000 and the crusher flag come only from the drawn
        // items' effects.
        Assert.Equal(3000, IngameScene.Game.Gold);
        Assert.True(IngameScene.Game.Item_Crusher);
    }

    [Fact]
    public void PriceItemsChangeTheUnitPricesOnDisplay()
    {
        Shop();
        IngameScene.Game.JamSet(10);
        float[] prices = IngameScene.Store.unit_storeui.Select(c => c.price).ToArray();
        Buy("세일");
        Buy("고급 용병");
        // Both price items together put every unit card at 1.5 times its old price.
        Assert.Equal(prices.Select(p => p * 1.5f), IngameScene.Store.unit_storeui.Select(c => c.price));
        // The card's text is the new price's default ToString.
        Assert.Equal((prices[0] * 1.5f).ToString(), IngameScene.Store.unit_storeui[0].pricetext.text);
        Assert.True(IngameScene.Store.sale && IngameScene.Store.priceUP);
    }

    [Fact]
    public void TheShopkeepersMemoryDoublesTheShopkeepersAttack()
    {
        Shop();
        IngameScene.Game.JamSet(5);
        Unit shopkeeper = Fixtures.Place(Fixtures.Kind<storeman>(), 11, new Vector3(0, 0, -5));   // row 11: 상점주인
        // One frame lets the placed shopkeeper's stats settle before the first read.
        Engine.Step();
        Assert.Equal(10f, shopkeeper.Now_state.attackdamage);
        Buy("상점주인의 기억");
        Assert.Equal((20f, 50f), (shopkeeper.Now_state.attackdamage, shopkeeper.Now_state.mana));
    }

    [Fact]
    public void TheShopOffersDifferentUnownedItemsAndSmallMeatWhenNoneIsLeft()
    {
        Shop();
        string[] left = { "단단한 벽돌", "작은 고기", "작은 망치" };   // the hero holds every other Normal item
        Fixtures.HoldAllBut(ItemRare.Normal, left);
        // 2 Jam pays for a reroll, and the item cards show a price of 2.
        IngameScene.Game.JamSet(2);
        IngameScene.Store.itemreroll();
        Assert.Equal(left, IngameScene.Store.artifactUIs.Select(c => c.thisitem.Name).OrderBy(n => n));
        Assert.Equal(2, IngameScene.Store.artifactUIs[0].price);
        // Holding a third Normal item leaves only two unowned, so small meat fills the empty card:
        // it shows twice.
        IngameScene.Items.GetItem(Item("단단한 벽돌"));
        IngameScene.Game.JamSet(2);
        IngameScene.Store.itemreroll();
        Assert.Equal(new[] { "작은 고기", "작은 고기", "작은 망치" }, IngameScene.Store.artifactUIs.Select(c => c.thisitem.Name).OrderBy(n => n));
    }

    [Fact]
    public void ARuneAfterTheFirst68ItemsIsOfferedOnlyWithItsSynergy()
    {
        FightWith();
        // Only Unique items are drawn, and with every Unique but the rune held, the rune is the
        // one candidate.
        IngameScene.ItemWeights(0, 0, 1, 0);
        Fixtures.HoldAllBut(ItemRare.Unique, "정비의 룬");
        IngameScene.Game.JamSet(4);
        IngameScene.Store.itemreroll();
        // Without its synergy the rune isn't offered, so every card falls back to small meat.
        Assert.All(IngameScene.Store.artifactUIs, c => Assert.Equal("작은 고기", c.thisitem.Name));
        // Four mechanic units, rows 3, 10, 17 and 24 (seven apart), turn the rune's synergy on for
        // the second reroll.
        foreach (int row in new[] { 3, 10, 17, 24 }) Fixtures.Place(IngameScene.UnitPre<Unit>("mechanic"), row, new Vector3(row, 0, -10));
        IngameScene.Store.itemreroll();
        Assert.Contains(IngameScene.Store.artifactUIs, c => c.thisitem.Name == "정비의 룬");
    }

    // ---- items that fire on a situation ----

    [Fact]
    public void AnAttackItemDoublesTheKnockbackOfTheHerosSwing()
    {
        FightWith("강화 타격");
        GameObject prefab = IngameScene.Mob();
        // The mob prefab gets the recorder below before it is spawned, so the spawned copy records
        // its knockback.
        prefab.AddComponent<VelocityOnHit>();
        // 1000 HP lets it live through the swings, so the knockback is still measured on a living
        // mob.
        monster m = Fixtures.Foe(IngameScene.Hero.transform.position + new Vector3(0, 0, 1.5f), hp: 1000, damage: 0, prefab: prefab);
        Engine.SetMouseButton(0, true);
        Engine.Run(0.5f);
        Assert.True(m.HP < 1000);
        Assert.Equal(40f, m.GetComponent<VelocityOnHit>().velocity.magnitude, 3);   // 1000 × 2 × 0.02 s / mass 1
    }

    // Keeps the body's fastest velocity while touched (the knockback force lands at the next physics step).
    class VelocityOnHit : MonoBehaviour
    {
        public Vector3 velocity;
        void OnTriggerStay(Collider other) { Vector3 v = GetComponent<Rigidbody>().linearVelocity; if (v.magnitude > velocity.magnitude) velocity = v; }
    }

    [Fact]
    public void ASkillRuneShootsHomingCursesWhenItsJobSynergyIsOn()
    {
        FightWith("저주의 룬");
        // The Q prefab gets a des before the cast.
        IngameScene.Hero.Luna_Qskillpre.AddComponent<des>();
        IngameScene.Hero.Tower_sliverha = null;   // no tower built
        // Five curser units, rows 0, 7, 14, 21 and 28, stand behind the hero from x −14 to 14 to
        // turn the rune's job synergy on.
        foreach (int row in new[] { 0, 7, 14, 21, 28 }) Fixtures.Place(IngameScene.UnitPre<Unit>("curser"), row, new Vector3(row - 14, 0, -10));
        monster m = Fixtures.Foe(new Vector3(8, 0, 0), hp: 1000, damage: 0);
        // A full cooldown lets Q cast at once.
        IngameScene.Hero.Luna_Qskill_cool = 100;
        Engine.Press(KeyCode.Q);
        Engine.Step(2);
        var shots = Object.FindObjectsOfType<Player_Addfoce_Homing>();
        // One homing curse for each of the five units, each aimed at the only mob.
        Assert.Equal(5, shots.Length);
        Assert.All(shots, s => Assert.Same(m.gameObject, s.target));
        Engine.Run(3f);
        Assert.True(m.HP < 1000);
    }

    [Fact]
    public void APlayerAttackItemSendsASwordWithTheSwing()
    {
        FightWith("검기 마법");
        Engine.SetMouseButton(0, true);
        Engine.Run(0.4f);
        attack_enemy flying = Object.FindObjectsOfType<attack_enemy>().Single(a => a.name.StartsWith("sword"));
        Assert.Equal(5f, flying.damage);   // half the hero's attack
        // The sword flies at 40 units a second.
        Assert.Equal(40f, flying.GetComponent<Rigidbody>().linearVelocity.magnitude, 3);
    }

    [Fact]
    public void APlayerHitItemStrengthensAllUnitsUpToTwentyTimes()
    {
        FightWith("분노");
        GameObject arrow = IngameScene.Shot<Attack_Player>("arrow");
        arrow.GetComponent<Attack_Player>().damage = 1;
        // One hit short of the cap, so the first arrow should count and the second should not.
        IngameScene.Items.angercount = 19;
        for (int i = 0; i < 2; i++)
        {
            Object.Instantiate(arrow, IngameScene.Hero.transform.position, Quaternion.identity);
            Engine.Run(1.5f);   // past the hit recovery
        }
        // Each arrow took 1 HP: 100 − 2.
        Assert.Equal(98f, IngameScene.Hero.hp);
        Assert.Equal(20, IngameScene.Items.angercount);
        Assert.Single(IngameScene.Game.allUnitstate);
        // The one shared unit bonus holds attack 1, from the single hit counted before the cap.
        Assert.Equal(1f, IngameScene.Game.allUnitstate[0].attackdamage);
    }

    [Fact]
    public void ADashItemHealsTheHero()
    {
        FightWith("초록 망토");
        IngameScene.Hero.hp = 50;
        Engine.Press(KeyCode.Space);
        Engine.Step(2);
        Assert.Equal(52f, IngameScene.Hero.hp);   // 2% of 100
        // The heal came from a real dash, which spent one of the two charges.
        Assert.Equal(1, IngameScene.Hero.dashcount);
    }

    [Fact]
    public void MobItemsSlowEachSpawnAndMakeTheDeadExplode()
    {
        FightWith("저주 마법진", "시체 폭탄");
        monster m = Fixtures.Foe(IngameScene.Hero.transform.position + new Vector3(0, 0, 1.5f), hp: 1, damage: 0, speed: 5);
        Engine.Step();
        // The curse circle slowed the spawned mob from 5 to 4 on its first frame.
        Assert.Equal(4f, m.Now_state.speed);
        // The explosion flag is set only when the mob dies.
        Assert.False(m.deathBoom);
        Engine.SetMouseButton(0, true);
        Engine.Run(0.4f);
        Assert.True(m.die);
        Assert.True(m.deathBoom);
    }

    [Fact]
    public void ABuyUnitItemCopiesTheBoughtUnitOnceAndIsUsedUp()
    {
        Shop();
        IngameScene.Items.GetItem(Item("복제석"));
        IngameScene.Game.Goldset(10000);
        // Gold is 10000, and the first card priced at most 5000 is bought.
        unit_storeui card = IngameScene.Store.unit_storeui.First(c => c.price <= 5000);
        Engine.Click(card.GetComponent<Button>());
        Engine.Click(IngameScene.UnitCardConfirm);
        // Buying it puts two of that unit on the board.
        Assert.Equal(2, IngameScene.Board.unitUIs.Count(u => u.thisUnit.name == card.thisunit.name));
        Assert.Single(IngameScene.Items.haveitems);
        // The copy stone stays held until a moment later, then leaves the inventory and its slot
        // empties.
        Engine.Run(0.2f);
        Assert.Empty(IngameScene.Items.haveitems);
        Assert.Null(IngameScene.Items.ItemContent.GetChild(0).GetComponent<itemUI>().thisitem);
    }

    [Fact]
    public void AUnitAttackItemCountsEveryUnitAttack()
    {
        FightWith("간식");
        Fixtures.Place(IngameScene.UnitPre<Unit>("u"), 0, new Vector3(0, 0, -5));
        Fixtures.Foe(new Vector3(0, 0, -2), hp: 100000, damage: 0);
        // One short of 500, so the next unit attack should turn the counter over.
        IngameScene.Game.snackcount = 499;
        Engine.Run(1.5f);
        // A few further attacks may follow in the 1.5 s, so the counter is only checked to be low.
        Assert.InRange(IngameScene.Game.snackcount, 0, 3);   // the 500th attack turned it over
        // The hero's 100 HP plus 5 for the 500th attack.
        Assert.Equal(105f, IngameScene.Hero.Now_state.hp);
    }

    [Fact]
    public void WaveStartItemsFireAtTheStartAndTheNextWaveStopsTheLaserSequence()
    {
        Fixtures.Build();
        // An empty wave (no mobs) ends soon, so the shop reopens within the test.
        Fixtures.Waves(count: 0);
        IngameScene.ItemWeights(1, 0, 0, 0);
        IngameScene.Game.wave_count = 1;
        Fixtures.Start();
        Engine.Step(2);
        IngameScene.Items.GetItem(Item("초기 자금"));
        IngameScene.Items.GetItem(Item("레이저포"));
        // The curse panel is shown so a curse can be picked before the wave starts.
        IngameScene.Game.riskui.SetActive(true);   // the curse panel
        Engine.Click(IngameScene.Store.Riskuis[0].GetComponent<Button>());
        Engine.Click(IngameScene.Game.NextWavebtn);
        Engine.Run(4f);
        Assert.Equal(0, IngameScene.Game.Gold);
        Engine.Run(1f);
        // The starting-funds item pays its 500 between 4 and 5 s into the wave.
        Assert.Equal(500, IngameScene.Game.Gold);
        Engine.Run(6f);   // the empty wave ends and the shop opens
        Assert.True(IngameScene.Store.gameObject.activeSelf);
        // The laser sequence has raised the light's intensity above 1 by the time the shop opens.
        Assert.True(IngameScene.Items.D_light.intensity > 1f);
        IngameScene.Game.riskui.SetActive(true);
        Engine.Click(IngameScene.Store.Riskuis[0].GetComponent<Button>());
        Engine.Click(IngameScene.Game.NextWavebtn);
        // Starting the next wave puts the light back at 1 at once, before any frame runs.
        Assert.Equal(1f, IngameScene.Items.D_light.intensity);
        Engine.Run(4f);   // the old sequence is gone; the new one starts 4.35 s into the wave
        Assert.Equal(1f, IngameScene.Items.D_light.intensity);
    }

    // Every row of the sheet bought in the shop (the picked curse's reward comes with the wave), then a wave with a bought
    // unit on the board, every synergy on, the hero's swings, a dash and both skills: no script error.
    [Fact]
    public void EveryItemOfTheSheetGoesThroughAWave()
    {
        Fixtures.Build();
        // One mob with 100000 HP lives through the whole wave, so the items that fire on mobs have
        // a target.
        Fixtures.Waves(count: 1, hp: 100000);
        IngameScene.Game.wave_count = 1;
        Fixtures.Start();
        Engine.Step(2);
        IngameScene.Game.JamSet(1000);
        RiskUI curse = IngameScene.Store.Riskuis[0];
        // Every sheet row is bought except the picked curse's reward, which comes with the wave;
        // 1000 Jam covers them all.
        foreach (item i in IngameScene.Items.items.Where(i => i.Name != curse.artifactUI_Risks[0].thisitem.Name)) Buy(i.Name);
        Assert.Equal(IngameScene.Items.items.Count - 1, IngameScene.Items.haveitems.Count);
        IngameScene.Game.Goldset(100000);
        // The board is checked after the buying so a unit card can be bought with the 100000 gold.
        IngameScene.Store.boardcheck();
        Click(IngameScene.Store.unit_storeui[0]);
        Click(IngameScene.UnitCardConfirm);
        // The bought unit is clicked from the bench slot onto the board.
        Click(IngameScene.Board.equnitUIs[0]);
        IngameScene.Game.riskui.SetActive(true);
        Click(curse);
        Click(IngameScene.Game.NextWavebtn);
        // 5 s into the wave, every synergy is forced on before the hero swings, dashes and casts.
        Engine.Run(5f);
        foreach (synergyJob s in IngameScene.Game.synergyJobs) s.check = true;
        foreach (synergyteam s in IngameScene.Game.synergyteams) s.check = true;
        IngameScene.Hero.Statesetting();   // 질주: a dash charge a synergy
        IngameScene.Hero.PM = false;   // 사기 증진 keeps the hero's swings back
        Engine.SetMouseButton(0, true);
        Engine.Run(1f);
        Engine.SetMouseButton(0, false);
        Engine.Press(KeyCode.Space);
        Engine.Run(0.5f);
        Engine.Press(KeyCode.Q);
        Engine.Run(0.5f);
        Engine.Press(KeyCode.Mouse1);
        // The 13 s run carries the wave past the 15 s mark where the laser fires.
        Engine.Run(13f);
        Assert.True(IngameScene.Items.laser_item.activeSelf);   // 레이저포 fires 15 s into the wave
    }

    // ---- tooltips ----

    [Fact]
    public void HoveringAnItemShowsItsTooltip()
    {
        // Language 2 takes the name from the MyTable entry added here, while the description stays
        // the sheet's text.
        PlayerPrefs.SetInt("localcount", 2);
        Engine.AddString("MyTable", "단단한 벽돌", "en", "Hard brick");
        Shop("단단한 벽돌");
        ItemManager im = IngameScene.Items;
        ArtifactUI card = IngameScene.Store.artifactUIs[0];
        Engine.PointerEnter(card.gameObject);
        Assert.True(im.ItemExuiUI.activeSelf);
        Assert.Equal(("Hard brick", "단단한 벽돌_ex"), (im.itemnametext.text, im.itemextext.text));
        Assert.Same(card.thisitem.icon, im.itemexicon_s.sprite);
        Engine.PointerExit(card.gameObject);
        Assert.False(im.ItemExuiUI.activeSelf);

        IngameScene.Items.GetItem(card.thisitem);
        Transform slot = im.ItemContent.GetChild(0);
        // The slot is moved so the tooltip's placement at the slot can be checked exactly.
        slot.position = new Vector3(300, 200, 0);
        // An empty slot holds no item, so hovering it opens no tooltip.
        Engine.PointerEnter(im.ItemContent.GetChild(1).gameObject);   // an empty slot
        Assert.False(im.invenItemExuiUI.activeSelf);
        Engine.PointerEnter(slot.gameObject);
        Assert.True(im.invenItemExuiUI.activeSelf);
        Assert.Equal(0f, Vector3.Distance(slot.position, im.invenItemExuiUI.transform.position), 3);
        Assert.Equal("Hard brick", im.invenitemnametext.text);
        Engine.PointerExit(slot.gameObject);
        Assert.False(im.invenItemExuiUI.activeSelf);

        IngameScene.Game.riskui.SetActive(true);   // the curse panel
        // The first and third curse panels are tried; the third's reward tooltip is expected 17 to
        // the left of its reward (483 instead of 500).
        foreach (RiskUI r in new[] { IngameScene.Store.Riskuis[0], IngameScene.Store.Riskuis[2] })
        {
            ArtifactUI_Risk reward = r.artifactUI_Risks[0];
            reward.transform.position = new Vector3(500, 100, 0);
            Engine.PointerEnter(reward.gameObject);
            Assert.True(im.RiskItemExui.activeSelf);
            Assert.Equal(reward.thisitem.Name + "_ex", im.RiskItemExtext.text);
            Assert.Equal(0f, Vector3.Distance(new Vector3(r == IngameScene.Store.Riskuis[2] ? 483 : 500, 100, 0), im.RiskItemExui.transform.position), 3);
            Engine.PointerExit(reward.gameObject);
            Assert.False(im.RiskItemExui.activeSelf);
        }
    }
}
