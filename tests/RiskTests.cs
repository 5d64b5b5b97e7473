/*
 * Checks the curse cards in the shop: one curse dealt per tier with its rewards, rewards that skip
 * items already held or offered, picking a curse and receiving it with the next wave, and the
 * handicap each of the 27 curses sets. Fields and Values follow the curse sheet's layout: curse i
 * belongs to tier i / 9 and sets the GameManager field Fields[i % 9] to Values[i / 9][i % 9]. The
 * tests read that field back through reflection.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RiskTests : EngineTest
{
    // The handicap each curse sets on GameManager, by its place in the curse sheet (three tiers of nine curses).
    static readonly string[] Fields = { "spawn_C", "HP_C", "Fast_C", "Time_C_Check", "fog_C_Check", "rush_C_Check", "gravit_C", "Pool_C", "Mana_C" };
    /// <summary>
    /// Rows are tiers 1 to 3; columns line up with Fields.
    /// </summary>
    static readonly float[][] Values =
    {
        new[] { 0.1f, 0.1f, 0.3f, 0.1f, 0.2f, 0.3f, 0.7f, 0.05f, 0.2f },
        new[] { 0.5f, 0.2f, 0.7f, 0.3f, 0.3f, 0.5f, 0.5f, 0.1f, 0.4f },
        new[] { 1f, 0.3f, 1f, 0.5f, 0.4f, 0.8f, 0.2f, 0.15f, 0.6f },
    };
    /// <summary>
    /// For example i = 13 is tier 1, column 4: fog_C_Check at 0.3.
    /// </summary>
    static float Expected(int i) => Values[i / 9][i % 9];
    /// <summary>
    /// All three tiers share one field per column, so only i % 9 picks the field, which is read off
    /// the live GameManager.
    /// </summary>
    static float Handicap(int i) => (float)typeof(GameManager).GetField(Fields[i % 9]).GetValue(IngameScene.Game);

    [Fact]
    public void OpeningTheShopDealsACurseOfEachTierWithOneToThreeDifferentRewards()
    {
        Fixtures.Build();
        // With these weights every reward is expected to be Normal. Two steps let the shop open
        // and deal its cards.
        IngameScene.ItemWeights(0, 1, 0, 0);
        Fixtures.Start();
        Engine.Step(2);

        var rewards = IngameScene.Store.Riskuis.SelectMany(r => r.artifactUI_Risks.Where(a => a.gameObject.activeSelf)).Select(a => a.thisitem).ToList();
        for (int lv = 0; lv < 3; lv++)
        {
            RiskUI card = IngameScene.Store.Riskuis[lv];
            // Card lv holds a curse from its own tier's nine (indices 9 lv to 9 lv + 8) and shows
            // lv + 1 rewards, so 1 + 2 + 3 = 6 different items in all.
            Assert.InRange(IngameScene.Risks.Risks.IndexOf(card.thisrisk), 9 * lv, 9 * lv + 8);
            Assert.EndsWith(" Lv" + (lv + 1), card.thisrisk.Name);
            Assert.Equal((card.thisrisk.Name, card.thisrisk.Name + "_ex"), (card.Riskname.text, card.RiskEx.text));
            Assert.Same(card.thisrisk.img, card.riskimg.sprite);
            Assert.Equal(lv + 1, card.artifactUI_Risks.Count(a => a.gameObject.activeSelf));
            Assert.Same(card.artifactUI_Risks[0].thisitem.icon, card.artifactUI_Risks[0].icon.sprite);
            // The third child image of the first reward is tinted #A9A9A9 through
            // GameManager.ColorHex.
            Assert.Equal(IngameScene.Game.ColorHex("#A9A9A9"), card.artifactUI_Risks[0].transform.GetChild(2).GetComponent<Image>().color);
            Assert.True(card.Selectui.activeSelf);
        }
        Assert.All(rewards, i => Assert.Equal(ItemRare.Normal, i.Rare));
        Assert.Equal(6, rewards.Select(i => i.Name).Distinct().Count());
        // riskhave_item lists the rewards in the same card-by-card order.
        Assert.Equal(rewards.Select(i => i.Name), IngameScene.Store.riskhave_item.Select(i => i.Name));
        // Next wave stays disabled until a curse is picked.
        Assert.False(IngameScene.Game.NextWavebtn.interactable);
    }

    [Fact]
    public void RewardsSkipOwnedAndOfferedItemsAndFallBackToSmallMeat()
    {
        Fixtures.Build();
        IngameScene.ItemWeights(1, 0, 0, 0);
        Fixtures.Start();
        Engine.Step(2);
        var offered = IngameScene.Store.artifactUIs.Select(c => c.thisitem.Name).ToList();
        var left = IngameScene.Items.items.Where(i => i.Rare == ItemRare.Normal && !offered.Contains(i.Name)).ToList();
        // Only two unheld Normal items remain besides the offered ones. riskset_ deals again:
        // those two fill the first slots and each later slot falls back to "작은 고기".
        foreach (item i in left.Skip(2)) IngameScene.Items.GetItem(i);   // the hero holds all but two the cards don't show
        IngameScene.Store.riskset_();

        var rewards = IngameScene.Store.Riskuis.SelectMany(r => r.artifactUI_Risks.Where(a => a.gameObject.activeSelf)).Select(a => a.thisitem.Name).ToList();
        Assert.Equal(left.Take(2).Select(i => i.Name).OrderBy(n => n), rewards.Take(2).OrderBy(n => n));
        Assert.All(rewards.Skip(2), n => Assert.Equal("작은 고기", n));
    }

    [Fact]
    public void APickedCurseAndItsRewardsComeWithTheNextWave()
    {
        Fixtures.Build();
        Fixtures.Waves(count: 1);
        IngameScene.ItemWeights(0, 1, 0, 0);
        IngameScene.Game.wave_count = 1;
        Fixtures.Start();
        Engine.Step(2);
        string[] left = { "작은 고기", "작은 망치", "단단한 벽돌", "전사의 검", "영웅의 망토", "가벼운 화살" };   // the six rewards
        // HoldAllBut leaves exactly these six unheld, which fixes the deal.
        Fixtures.HoldAllBut(ItemRare.Normal, left);
        int held = IngameScene.Items.haveitems.Count;
        IngameScene.Store.riskset_();
        IngameScene.Game.castleSC.hpMax = 1000;
        IngameScene.Game.riskui.SetActive(true);   // the curse panel
        RiskUI card = IngameScene.Store.Riskuis.First(r => r.artifactUI_Risks.Any(a => a.gameObject.activeSelf && a.thisitem.Name == "단단한 벽돌"));
        int risk = IngameScene.Risks.Risks.IndexOf(card.thisrisk);
        // The click fails while no curse is picked.
        Assert.False(Engine.Click(IngameScene.Game.NextWavebtn));

        // Picking records the card as SelectRiskUI and hides its Selectui while the other cards
        // keep theirs. No item is given yet.
        Assert.True(Engine.Click(card.GetComponent<Button>()));
        Assert.Same(card, IngameScene.Game.SelectRiskUI);
        Assert.False(card.Selectui.activeSelf);
        Assert.True(IngameScene.Store.Riskuis[0].Selectui.activeSelf && IngameScene.Store.Riskuis[1].Selectui.activeSelf);
        Assert.True(IngameScene.Game.NextWavebtn.interactable);
        Assert.Equal(held, IngameScene.Items.haveitems.Count);

        // After the next wave starts, the card's rewards follow the held items in card order. The
        // castle's hpMax goes from 1000 to 4000, and the curse's handicap, name and image are
        // applied. The held item is a different instance from the card's item.
        Engine.Click(IngameScene.Game.NextWavebtn);
        Engine.Step(2);
        Assert.Equal(card.artifactUI_Risks.Where(a => a.gameObject.activeSelf).Select(a => a.thisitem.Name), IngameScene.Items.haveitems.Skip(held).Select(i => i.Name));
        Assert.Equal(4000f, IngameScene.Game.castleSC.hpMax);
        Assert.Equal(Expected(risk), Handicap(risk));
        Assert.NotSame(card.artifactUI_Risks[0].thisitem, IngameScene.Items.haveitems[held]);
        Assert.Equal(card.thisrisk.Name, IngameScene.Game.riskexName.text);
        Assert.Same(card.thisrisk.img, IngameScene.Game.riskimg.sprite);
    }

    [Fact]
    public void EachCurseSetsItsHandicapForItsTier()
    {
        Fixtures.Build();
        Fixtures.Start();
        for (int i = 0; i < 27; i++)
        {
            // Each curse is applied by name with its entry and must set exactly its tier's value.
            IngameScene.Risks.selectrisk(IngameScene.Risks.Risks[i].Name, IngameScene.Risks.Risks[i]);
            Assert.Equal(Expected(i), Handicap(i));
        }
    }
}
