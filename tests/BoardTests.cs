/*
 * Drives the unit board the way a player would, then checks the resulting slots, bodies, counts,
 * gold and gems. Most tests open the shop and board with Board and fill the inventory with Give,
 * which copies a table row in through Setting. Place clicks the unit, the place button and a board
 * slot in that order, and Drag holds the pointer past the long-press time before releasing it over
 * a target. Results are read straight from the scene objects reached through IngameScene: the
 * board, its slot lists, and the game's gold, gems and unit lists. Engine.Step or Run follows an
 * activation so the new objects run a frame before they are clicked or read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The unit board: placing, unequipping, selling, gem purchases, moving, details and sorting, the unit offer, fusion and
// the synergy tooltips.
public class BoardTests : EngineTest
{
    static Unit_Board B => IngameScene.Board;

    // The shop open, then the board opened from it.
    static void Board()
    {
        Fixtures.OpenShop();
        B.gameObject.SetActive(true);
        // One step lets the board, just made active, run a frame before a test clicks into it.
        Engine.Step();
    }

    // A unit of the table put into the inventory (as a purchase does).
    static unitUI Give(int row, int lv = 0)
    {
        // The copy keeps the level change below off the table row, which later calls copy again
        // for fresh units.
        Unitstate u = IngameScene.Units.Unitystate[row].DeepCopy();
        u.Lv = lv;
        // The slot Setting hands back is the one the tests then click and check.
        return B.Setting(u);
    }

    // Picks an inventory unit, presses "place", then clicks the board slot.
    static unitUI Place(unitUI inv, int slot)
    {
        Click(inv);
        Click(B.Exui.EQBtn.transform);
        Click(B.equnitUIs[slot]);
        return B.equnitUIs[slot];
    }

    [Fact]
    public void PlacingAUnitSpawnsItAtItsSlotCountsItAndChecksSynergies()
    {
        Board();
        unitUI inv = Give(3);
        Click(inv);
        // A click on an inventory unit opens the details panel, seen here as its parent object
        // being active.
        Assert.True(B.Exui.transform.parent.gameObject.activeSelf);
        Click(B.Exui.EQBtn.transform);
        // Eqstart marks the board as waiting for a slot; the slot click below places the unit and
        // clears it.
        Assert.True(B.Eqstart);
        unitUI slot = B.equnitUIs[7];
        Click(slot);

        Unit unit = slot.unit_pre.GetComponent<Unit>();
        Assert.True(unit.gameObject.activeSelf);
        // The body stands on the matching child of ingame_pos: slot 7 goes to child 7.
        Assert.Equal(B.ingame_pos.transform.GetChild(7).position, unit.transform.position);
        Assert.Equal("unit3", unit.US.name);
        Assert.NotNull(unit.manabar);
        Assert.Equal(1, B.UnitCount);
        Assert.Contains(slot.thisUnit, IngameScene.Game.nowUnits);
        Assert.Contains(unit, IngameScene.Game.nowunits_Pre);
        // The inventory slot the unit left is emptied, which shows as an empty name.
        Assert.Equal(string.Empty, inv.thisUnit.name);
        // C_unitUI links a slot to a counterpart whose own link points back to the slot.
        Assert.Same(slot, slot.C_unitUI.C_unitUI);
        Assert.False(B.Eqstart);
        Assert.True(IngameScene.Game.OtherworldUI.transform.parent.gameObject.activeSelf);   // unit3's team shows on the bar
    }

    [Fact]
    public void APlacedUnitOfTheTableFightsAMob()
    {
        Board();
        Unit unit = Place(Give(2), 0).unit_pre.GetComponent<Unit>();
        Fixtures.Field();
        // The mob is made with damage 0 so its hits do not count against the unit during the five
        // seconds; the check is only that the mob's HP fell below 100.
        monster mob = Fixtures.Foe(unit.transform.position + new Vector3(2, 0, 0), damage: 0);
        Engine.Run(5);
        Assert.True(mob.HP < 100);
    }

    [Fact]
    public void ATakenSlotSwapsAndAFullBoardRefuses()
    {
        Board();
        unitUI slot = Place(Give(1), 0);
        GameObject first = slot.unit_pre;
        unitUI inv = Give(2);
        // Slot 0 already holds unit1, so this placement swaps: the new unit takes the slot and the
        // old one goes back to the inventory slot that was picked.
        Place(inv, 0);
        Assert.Equal("unit2", slot.thisUnit.name);
        Assert.Equal("unit1", inv.thisUnit.name);   // the swapped-out unit is back in the picked slot, its body hidden
        Assert.Same(first, inv.unit_pre);
        Assert.False(first.activeSelf);
        Assert.Equal(1, B.UnitCount);

        Place(inv, 1);   // placed again, the same body comes back
        Assert.Same(first, B.equnitUIs[1].unit_pre);
        Assert.True(first.activeSelf);

        // Count trace: placing unit1 again at slot 1 makes 2 units, so a cap of 2 turns the third
        // placement away with FullUnit and leaves slot 2 empty.
        B.UnitCount_Max = 2;
        Place(Give(4), 2);
        Assert.True(B.FullUnit.activeSelf);
        Assert.Equal(string.Empty, B.equnitUIs[2].thisUnit.name);
        Assert.Equal(2, B.UnitCount);
    }

    [Fact]
    public void UnequippedUnitsGoBackToTheInventoryWithTheirBodies()
    {
        Board();
        unitUI a = Place(Give(1), 0), b = Place(Give(2), 1), c = Place(Give(3), 2);
        GameObject bodyA = a.unit_pre, bodyB = b.unit_pre;
        Click(a);   // the details of a placed unit
        Assert.True(B.Exui.UN_eq.activeSelf);
        Click(B.Exui.UN_eq.transform);
        unitUI back = B.unitUIs.First(u => u.thisUnit.name == "unit1");
        Assert.Same(bodyA, back.unit_pre);
        Assert.False(bodyA.activeSelf);
        Assert.Equal(2, B.UnitCount);
        Assert.DoesNotContain(bodyA.GetComponent<Unit>(), IngameScene.Game.nowunits_Pre);

        Click(c);   // selected before all go back
        B.AllUEQ();
        Assert.Equal(0, B.UnitCount);
        Assert.Empty(IngameScene.Game.nowUnits);
        Assert.All(B.equnitUIs, s => Assert.Equal(string.Empty, s.thisUnit.name));
        Assert.Same(bodyB, B.unitUIs.First(u => u.thisUnit.name == "unit2").unit_pre);
        Assert.False(bodyB.activeSelf);
    }

    [Fact]
    public void SellingPaysByRarityAndRemovesTheUnit()
    {
        Board();
        unitUI placed = Place(Give(0), 0);
        GameObject body = placed.unit_pre;
        Click(placed);
        // Row 0 sells for 300 gold, and the label carries the price in this text form.
        Assert.Equal("판매300G", B.sellgold.text);
        B.Sell();
        Engine.Step();
        Assert.Equal(300, IngameScene.Game.Gold);
        // Destroy waits for the step; after it the body compares equal to null under Unity's
        // rules, so the test uses == rather than Assert.Null.
        Assert.True(body == null);
        Assert.Equal(0, B.UnitCount);
        Assert.Empty(IngameScene.Game.nowUnits);

        // These units are sold straight from the inventory: rows 10, 16 and 20 pay 1500, 3000 and
        // 10000, and each sale clears the slot and its counterpart link.
        foreach (var (row, gold) in new[] { (10, 1500), (16, 3000), (20, 10000) })
        {
            unitUI inv = Give(row);
            Click(inv);
            float before = IngameScene.Game.Gold;
            B.Sell();
            Assert.Equal(before + gold, IngameScene.Game.Gold);
            Assert.Equal(string.Empty, inv.thisUnit.name);
            Assert.Null(inv.C_unitUI);
        }
        IngameScene.Game.twosa = true;   // one sale at 5000
        unitUI common = Give(0);   // in the slot the boss left
        Assert.False(common.rare_four.activeSelf);
        Assert.True(common.rare_one.activeSelf);
        Click(common);
        B.Sell();
        // The second sale of the same common unit pays 300 again.
        Click(Give(0));
        B.Sell();
        // Sum trace: 300 for the first placed unit, 1500 + 3000 + 10000 from the loop, 5000 for
        // the sale under twosa and 300 for the one after it, 20100 in all.
        Assert.Equal(300 + 1500 + 3000 + 10000 + 5000 + 300, IngameScene.Game.Gold);

        Place(Give(5), 3);
        Give(6);
        // AllSell empties both the placed unit and the inventory one; the gold asserted after it
        // is the same 20100.
        B.AllSell();
        Assert.Equal(0, B.UnitCount);
        Assert.All(B.unitUIs.Concat(B.equnitUIs), s => Assert.Equal(string.Empty, s.thisUnit.name));
        Assert.Equal(20100, IngameScene.Game.Gold);
    }

    [Fact]
    public void GemsBuyASlotOrALockedRow()
    {
        Board();
        // With no gems, the slot purchase shows the not-enough-money panel.
        B.UnitPlus();
        Assert.True(B.NomoneyUI.activeSelf);
        IngameScene.Game.JamSet(4);
        // With 4 gems, UnitPlus opens a confirmation, and clicking its button buys one slot for
        // one gem: the cap becomes 16 and 3 gems remain.
        B.UnitPlus();
        Assert.True(Engine.Click(B.realbuyui.GetComponentInChildren<Button>()));
        Assert.Equal(16, B.UnitCount_Max);
        Assert.Equal(3, IngameScene.Game.Jam);

        // Slot 30 lies under the first locked row, so the click is not expected to go through
        // until that row is bought.
        Assert.False(Engine.Click(B.equnitUIs[30].GetComponent<Button>()));
        // The row costs the 3 remaining gems and raises the cap from 16 to 19; slot 30 becomes
        // clickable, while slot 50, under the second lock, stays shut.
        Click(B.lock_1.transform);
        Engine.Click(B.realbuyui.GetComponentInChildren<Button>());
        Assert.False(B.lock_1.activeSelf);
        Assert.Equal(19, B.UnitCount_Max);
        Assert.Equal(0, IngameScene.Game.Jam);
        Assert.True(B.equnitUIs[30].GetComponent<Button>().interactable);
        Assert.False(B.equnitUIs[50].GetComponent<Button>().interactable);

        B.NomoneyUI.SetActive(false);
        // With 0 gems left, the second lock shows the money panel and stays in place.
        Click(B.lock_2.transform);
        Assert.True(B.NomoneyUI.activeSelf);
        Assert.True(B.lock_2.activeSelf);
    }

    // Holds the pointer on a slot past the long-press time, then releases it over another.
    static void Drag(unitUI from, unitUI to)
    {
        Engine.PointerDown(from.gameObject);
        // Holding for 0.3 s passes the long-press time before the pointer moves.
        Engine.Run(0.3f);
        // The mouse is moved onto the target and the button held for one step, so a frame sees it
        // down over the target before the release.
        Engine.SetMouse(to.transform.position);
        Engine.SetMouseButton(0, true);
        Engine.Step();
        Engine.SetMouseButton(0, false);
        Engine.PointerUp(from.gameObject);
        Engine.Step();
    }

    [Fact]
    public void ALongPressDragsAPlacedUnitToAnotherSlotButNotOntoALockedRow()
    {
        Board();
        IngameScene.Hero.attackcool = -1;   // the hero's swing is not ready (the shop stops its timer)
        unitUI a = Place(Give(1), 0), b = Place(Give(2), 1);
        GameObject bodyA = a.unit_pre, bodyB = b.unit_pre;
        // The clip gives the sound manager's source something to play, so isPlaying can show the
        // click on release.
        AudioSource click = SoundManager.Instance.GetComponent<AudioSource>();
        click.clip = new AudioClip();
        Drag(a, B.equnitUIs[2]);
        Assert.True(click.isPlaying);   // the release clicks
        Assert.False(B.dragStart);
        Assert.Equal(string.Empty, a.thisUnit.name);
        Assert.Equal("unit1", B.equnitUIs[2].thisUnit.name);
        Assert.Equal(B.equnitUIs[2].spawnpos, bodyA.transform.position);

        Drag(B.equnitUIs[2], b);   // onto a taken slot: they swap
        Assert.Equal("unit1", b.thisUnit.name);
        Assert.Equal("unit2", B.equnitUIs[2].thisUnit.name);
        Assert.Same(bodyB, B.equnitUIs[2].unit_pre);
        Assert.Equal(b.spawnpos, bodyA.transform.position);
        // The swap keeps both units on the board, so nowUnits still holds 2.
        Assert.Equal(2, IngameScene.Game.nowUnits.Count);

        Drag(b, B.equnitUIs[31]);   // under the lock
        Assert.Equal("unit1", b.thisUnit.name);
        Assert.Equal(string.Empty, B.equnitUIs[31].thisUnit.name);
    }

    [Fact]
    public void DetailsShowTheUnitAndTheInventorySortsByRarityNameAndLevel()
    {
        Board();
        Give(3); Give(17); Give(2, 1); Give(11); Give(2, 2);
        unitUI inv = B.unitUIs.First(u => u.thisUnit.name == "상점주인");
        Click(inv);
        Assert.Equal("상점주인", B.Exui.Name.text);
        Assert.True(B.Exui.EQBtn.activeSelf);
        Assert.False(B.Exui.UN_eq.activeSelf);
        Assert.Equal("판매1500G", B.sellgold.text);

        B.invenarray();
        // Reads the first six inventory children after sorting, in sibling order.
        var order = Enumerable.Range(0, 6).Select(i => B.invencon.transform.GetChild(i).GetComponent<unitUI>().thisUnit).ToList();
        // Expected order for rows 3, 17, 2 at level 1, 11, and 2 at level 2: the two named units
        // first, then unit2 twice with the level-2 one ahead, then unit3, and the empty slot last.
        Assert.Equal(new[] { "용병", "상점주인", "unit2", "unit2", "unit3", "" }, order.Select(u => u.name));
        Assert.Equal(2, order[2].Lv);

        // The tab calls switch panels: fusion hides the unit board, and the unit tab shows the
        // board and window with the other panels hidden.
        B.Selectui_fusion();
        Assert.True(B.fusion.activeSelf);
        Assert.False(B.unis_borad.activeSelf);
        B.Selectui_UnitUI();
        Assert.True(B.unis_borad.activeSelf && B.Units_win.activeSelf);
        Assert.False(B.fusion.activeSelf || B.itemUI.activeSelf || B.Synge.activeSelf);
        // TuBtn and buybtn swap which of selectbtn_G and selectbtn_U is shown.
        B.TuBtn();
        Assert.True(B.selectbtn_G.activeSelf);
        B.buybtn();
        Assert.True(B.selectbtn_U.activeSelf);
        Assert.False(B.selectbtn_G.activeSelf);
        GameObject menu = IngameScene.Children(IngameScene.Obj("Menu", B.transform), 3, false);   // a button opening its third child
        // Btn, wired to this test menu, shows its child at index 2 and hides selectbtn_U.
        menu.AddComponent<Button>().onClick.AddListener(B.Btn);
        Click(menu.transform);
        Assert.True(menu.transform.GetChild(2).gameObject.activeSelf);
        Assert.False(B.selectbtn_U.activeSelf);
    }

    [Fact]
    public void TheUnitOfferRollsDistinctRareUnitsAndThePickGoesToPlacement()
    {
        Fixtures.OpenShop();
        Unitget get = IngameScene.Game.unitget;
        get.gameObject.SetActive(true);
        // A tenth of a second lets the offer roll its three cards.
        Engine.Run(0.1f);
        Assert.All(get.UUU, c => Assert.Equal(rare.희귀, c.thisunit.rare));
        Assert.Equal(3, get.UUU.Select(c => c.thisunit.name).Distinct().Count());
        // The confirm button stays off until a card is picked.
        Assert.False(get.selectbtn.interactable);

        Click(get.UUU[1]);
        Assert.True(get.UUU[1].selecteff.activeSelf);
        // Picking another card moves the selection effect off the first one.
        Click(get.UUU[2]);
        Assert.False(get.UUU[1].selecteff.activeSelf);
        Click(get.selectbtn);
        Assert.False(get.gameObject.activeSelf);
        // The picked unit lands in the first inventory slot, and the board opens already waiting
        // for a slot, with that unit selected.
        Assert.Equal(get.UUU[2].thisunit.name, B.unitUIs[0].thisUnit.name);
        Assert.True(B.gameObject.activeSelf);
        Assert.True(B.Eqstart);
        Assert.Same(B.unitUIs[0], B.select_unitUI);
    }

    /// <summary>
    /// The counterpart of an inventory slot; clicking it picks that unit for fusion.
    /// </summary>
    static unitUI Twin(unitUI inv) => inv.C_unitUI;

    [Fact]
    public void FusingThreeLikeUnitsKeepsTheStrongestOneLevelUp()
    {
        Board();
        unitUI a = Give(2), b = Place(Give(2), 4), c = Give(2);
        Unit body = b.unit_pre.GetComponent<Unit>();
        Engine.Step();   // its Start reads its row's stats
        body.Default_state.attackdamage = 20;
        // Statesetting recomputes the unit's current stats from the raised default attack of 20.
        body.Statesetting();
        fusionManager fm = IngameScene.Store.fusionManager;
        B.Selectui_fusion();
        Engine.Step();
        foreach (unitUI u in new[] { a, b, c }) Click(Twin(u));
        // Three like units at the same level enable fusion and show the before preview.
        Assert.True(fm.fusionbtn.interactable);
        Assert.True(fm.before.activeSelf);
        Assert.Equal("40", fm.beforeattack.text);   // 10 at the next level

        Click(fm.fusionbtn);
        // The placed unit b had the highest attack, so it is the one kept and raised to level 1,
        // body included, and its attack becomes 80.
        Assert.Equal(1, b.thisUnit.Lv);   // the placed one was strongest
        Assert.Equal(1, body.US.Lv);
        Assert.Equal(80, body.Now_state.attackdamage);
        // The other two slots are emptied, the result shows in powerupunit, and the pick slots and
        // the button reset.
        Assert.Equal(string.Empty, a.thisUnit.name);
        Assert.Equal(string.Empty, c.thisUnit.name);
        Assert.Equal("unit2", fm.powerupunit.thisUnit.name);
        Assert.Null(fm.unitUI_one.thisUnit);
        Assert.False(fm.fusionbtn.interactable);
    }

    [Fact]
    public void FusionRefusesUnlikeOrTopLevelUnitsAndGivesAPickBack()
    {
        Board();
        fusionManager fm = IngameScene.Store.fusionManager;
        B.Selectui_fusion();
        Engine.Step();
        unitUI a = Give(2), b = Give(2), c = Give(3);
        foreach (unitUI u in new[] { a, b, c }) Click(Twin(u));
        // Two unit2 and one unit3: the unlike pick shows notfuone and blocks fusion.
        Assert.True(fm.notfuone.activeSelf);
        Assert.False(fm.fusionbtn.interactable);

        Click(fm.unitUI_three);   // give the odd one back
        Assert.Null(fm.unitUI_three.thisUnit);
        Assert.False(Twin(c).fusioncheck);
        Click(fm.unitUI_one);   // slot one given back too: the preview shows slot two's unit
        Click(Twin(b));
        Assert.True(fm.after.activeSelf);
        Assert.Equal("10", fm.afterattack.text);
        Click(Twin(a));
        Click(Twin(Give(2, 1)));   // same name, another level
        Assert.True(fm.notfuone.activeSelf);

        B.Selectui_UnitUI();   // leaving the screen gives every pick back
        Assert.False(Twin(a).fusioncheck);
        B.Selectui_fusion();
        // Three like units at level 2 are refused with notfutwo instead.
        foreach (unitUI u in new[] { Give(5, 2), Give(5, 2), Give(5, 2) }) Click(Twin(u));
        Assert.True(fm.notfutwo.activeSelf);
        Assert.False(fm.fusionbtn.interactable);
    }

    [Fact]
    public void ASynergyBadgeShowsItsTooltipWithOwnedMembersLit()
    {
        Fixtures.Build();
        synergyUI badge = Fixtures.Badge(true, team.던전);
        Fixtures.Start();
        Engine.Step(2);
        IngameScene.Game.nowUnits.Add(IngameScene.Units.Unitystate[10]);   // 슬레이어: 던전
        // Hovering the team badge opens its tooltip.
        Engine.PointerEnter(badge.gameObject);

        Assert.True(badge.S_UI.activeSelf);
        Assert.Equal("던전", badge.S_Name.text);
        Assert.Equal("던전 공격력+ 20%", badge.S_State.text);
        // Only the team's members stay active, listed in this order.
        Assert.Equal(new[] { "unit1", "슬레이어", "unit19", "unit28" }, badge.S_Char.Where(m => m.activeSelf).Select(m => m.GetComponentInChildren<TMPro.TextMeshProUGUI>().text));
        Assert.Equal(new Color(217 / 255f, 217 / 255f, 217 / 255f), badge.S_Char[0].GetComponent<Image>().color);   // a common unit's light grey
        // The owned member's second child turns white; an unowned member's does not.
        Assert.Equal(Color.white, badge.S_Char[1].transform.GetChild(1).GetComponent<Image>().color);
        Assert.NotEqual(Color.white, badge.S_Char[0].transform.GetChild(1).GetComponent<Image>().color);
        Assert.Equal("badge", badge.Icon.sprite.name);
        Engine.PointerExit(badge.gameObject);
        Assert.False(badge.S_UI.activeSelf);

        // A badge outside the shop and inventory, made selectable through its button.
        synergyUI job = Fixtures.Badge(false, j: Job.상인, store: false);
        job.thisselectbtn = true;
        job.gameObject.AddComponent<Button>();
        Engine.Step();
        Engine.PointerEnter(job.gameObject);   // only shop and inventory badges open on hover
        Assert.False(job.S_UI.activeSelf);
        Engine.Select(job.gameObject);   // focus opens it with its own bonus line
        Assert.Equal("상인 공격력+ 20%", job.S_State.text);
        Engine.Deselect();
        // A click selects it too, which opens the tooltip with the job's name.
        Click(job);
        Assert.Equal("상인", job.S_Name.text);
        Assert.True(job.S_UI.activeSelf);
        // Losing the selection closes the tooltip.
        Engine.Deselect();
        Assert.False(job.S_UI.activeSelf);

        // An inventory slot's team badge shows its unit's team on the inventory's tooltip.
        B.gameObject.SetActive(true);
        unitUI inv = Give(11);   // 판타지
        // The slot's badge sits two parents above its team icon.
        synergyUI slotBadge = inv.teamicon.transform.parent.parent.GetComponent<synergyUI>();
        Engine.Step();
        Engine.PointerEnter(slotBadge.gameObject);
        Assert.True(slotBadge.S_UI.activeSelf);
        Assert.Equal("판타지", slotBadge.S_Name.text);
        Assert.Equal("unit2", slotBadge.S_Char[0].GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
    }
}
