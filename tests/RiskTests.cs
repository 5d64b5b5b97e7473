using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RiskTests : EngineTest
{
    static readonly (string, string, string)[] Sheet = new[] { "작은 고기", "n1", "n2", "n3", "n4", "n5", "n6", "n7", "n8", "n9" }
        .Select(n => (n, "Normal", "None")).Append(("r1", "Rare", "None")).ToArray();

    // The handicap each curse sets on GameManager, by its place in the curse sheet (three tiers of nine curses).
    static readonly string[] Fields = { "spawn_C", "HP_C", "Fast_C", "Time_C_Check", "fog_C_Check", "rush_C_Check", "gravit_C", "Pool_C", "Mana_C" };
    static readonly float[][] Values =
    {
        new[] { 0.1f, 0.1f, 0.3f, 0.1f, 0.2f, 0.3f, 0.7f, 0.05f, 0.2f },
        new[] { 0.5f, 0.2f, 0.7f, 0.3f, 0.3f, 0.5f, 0.5f, 0.1f, 0.4f },
        new[] { 1f, 0.3f, 1f, 0.5f, 0.4f, 0.8f, 0.2f, 0.15f, 0.6f },
    };
    static float Expected(int i) => Values[i / 9][i % 9];
    static float Handicap(int i) => (float)typeof(GameManager).GetField(Fields[i % 9]).GetValue(World.Game);

    [Fact]
    public void OpeningTheShopDealsACurseOfEachTierWithOneToThreeDifferentRewards()
    {
        World.Build();
        World.ItemSheet(Sheet);
        World.ItemParts(normal: 0, rare: 1);
        World.Start();
        Engine.Step(2);

        var rewards = World.Store.Riskuis.SelectMany(r => r.artifactUI_Risks.Where(a => a.gameObject.activeSelf)).Select(a => a.thisitem).ToList();
        for (int lv = 0; lv < 3; lv++)
        {
            RiskUI card = World.Store.Riskuis[lv];
            Assert.InRange(World.Risks.Risks.IndexOf(card.thisrisk), 9 * lv, 9 * lv + 8);
            Assert.EndsWith(" Lv" + (lv + 1), card.thisrisk.Name);
            Assert.Equal((card.thisrisk.Name, card.thisrisk.Name + "_ex"), (card.Riskname.text, card.RiskEx.text));
            Assert.Same(card.thisrisk.img, card.riskimg.sprite);
            Assert.Equal(lv + 1, card.artifactUI_Risks.Count(a => a.gameObject.activeSelf));
            Assert.Same(card.artifactUI_Risks[0].thisitem.icon, card.artifactUI_Risks[0].icon.sprite);
            Assert.Equal(World.Game.ColorHex("#A9A9A9"), card.artifactUI_Risks[0].transform.GetChild(2).GetComponent<Image>().color);
            Assert.True(card.Selectui.activeSelf);
        }
        Assert.All(rewards, i => Assert.Equal(ItemRare.Normal, i.Rare));
        Assert.Equal(6, rewards.Select(i => i.Name).Distinct().Count());
        Assert.Equal(rewards.Select(i => i.Name), World.Store.riskhave_item.Select(i => i.Name));
        Assert.False(World.Game.NextWavebtn.interactable);
        NoErrors();
    }

    [Fact]
    public void RewardsSkipOwnedAndOfferedItemsAndFallBackToSmallMeat()
    {
        World.Build();
        World.ItemSheet(Sheet.Take(6).ToArray());   // 작은 고기 and n1..n5
        World.ItemParts();
        World.Start();
        Engine.Step(2);
        var offered = World.Store.artifactUIs.Select(c => c.thisitem.Name).ToList();
        World.Items.GetItem(World.Items.items.First(i => !offered.Contains(i.Name)));
        World.Store.riskset_();

        var rewards = World.Store.Riskuis.SelectMany(r => r.artifactUI_Risks.Where(a => a.gameObject.activeSelf)).Select(a => a.thisitem.Name).ToList();
        var left = World.Items.items.Select(i => i.Name).Except(offered).Except(World.Items.haveitems.Select(i => i.Name)).ToList();
        Assert.Equal(left, rewards.Take(left.Count));
        Assert.All(rewards.Skip(left.Count), n => Assert.Equal("작은 고기", n));
        NoErrors();
    }

    [Fact]
    public void APickedCurseAndItsRewardsComeWithTheNextWave()
    {
        World.Build();
        World.Waves(count: 1);
        World.ItemSheet(("작은 고기", "Normal", "None"), ("단단한 벽돌", "Normal", "None"), ("n2", "Normal", "None"), ("n3", "Normal", "None"),
            ("n4", "Normal", "None"), ("n5", "Normal", "None"), ("n6", "Normal", "None"), ("r1", "Rare", "None"));
        World.ItemParts(normal: 0, rare: 1);
        World.Game.wave_count = 1;
        World.Start();
        Engine.Step(2);
        World.Game.castleSC.hpMax = 1000;
        RiskUI card = World.Store.Riskuis.First(r => r.artifactUI_Risks.Any(a => a.gameObject.activeSelf && a.thisitem.Name == "단단한 벽돌"));
        int risk = World.Risks.Risks.IndexOf(card.thisrisk);
        Assert.False(Engine.Click(World.Game.NextWavebtn));

        Assert.True(Engine.Click(card.GetComponent<Button>()));
        Assert.Same(card, World.Game.SelectRiskUI);
        Assert.False(card.Selectui.activeSelf);
        Assert.True(World.Store.Riskuis[0].Selectui.activeSelf && World.Store.Riskuis[1].Selectui.activeSelf);
        Assert.True(World.Game.NextWavebtn.interactable);
        Assert.Empty(World.Items.haveitems);

        Engine.Click(World.Game.NextWavebtn);
        Engine.Step(2);
        Assert.Equal(card.artifactUI_Risks.Where(a => a.gameObject.activeSelf).Select(a => a.thisitem.Name), World.Items.haveitems.Select(i => i.Name));
        Assert.Equal(4000f, World.Game.castleSC.hpMax);
        Assert.Equal(Expected(risk), Handicap(risk));
        Assert.NotSame(card.artifactUI_Risks[0].thisitem, World.Items.haveitems[0]);
        Assert.Equal(card.thisrisk.Name, World.Game.riskexName.text);
        Assert.Same(card.thisrisk.img, World.Game.riskimg.sprite);
        NoErrors();
    }

    [Fact]
    public void EachCurseSetsItsHandicapForItsTier()
    {
        World.Build();
        World.Start();
        for (int i = 0; i < 27; i++)
        {
            World.Risks.selectrisk(World.Risks.Risks[i].Name, World.Risks.Risks[i]);
            Assert.Equal(Expected(i), Handicap(i));
        }
        NoErrors();
    }
}
