using System.Linq;
using MoreMountains.Feedbacks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The shop and unit-board parts of the in-game scene: the synergy icon bar, the slots' badges and their tooltip, the
// fusion screen's slots and tab, the unit prefabs' mana bar and ring, the unit previews, the shop's and the
// board's buttons and the shop's synergy icon, as the inspector joins them.
public static partial class IngameScene
{
    public static Button UnitCardConfirm;

    static readonly string[] SynergyIconNames =
    {
        "The_afterlife", "Dungeon", "Fantasy", "Otherworld", "Performer", "Trap", "Wilderness", "Knight", "Anomalous_phenomenon",
        "Curse", "Merchant", "Crusher", "Mechanic", "Warrior", "Speedster", "Transcendence",
    };

    // The synergy icon bars (board and shop): each icon sits in its own panel, its first child holds the badge sprite
    // and the child under it the "complete" mark.
    static void SynergyIcons()
    {
        var bar = Obj("SynergyBar").transform;
        var sbar = Obj("S_SynergyBar").transform;
        foreach (string n in SynergyIconNames)
            foreach (var (prefix, parent) in new[] { ("", bar), ("S_", sbar) })
            {
                var img = (Image)typeof(GameManager).GetField(prefix + n + "UI").GetValue(Game);
                img.transform.SetParent(Obj(prefix + n + "Panel", parent).transform, false);
                Children(Children(img.gameObject, 1).transform.GetChild(0).gameObject, 1);
                img.transform.GetChild(0).GetComponent<Image>().sprite = new Sprite { name = n };
            }
    }

    // A unit slot's team and job badges: badge > frame > icon (iconSet shows or hides the badge). An inventory slot's
    // badges show their unit's synergy on hover, on the inventory's one tooltip (tip points a badge at it).
    static void Badges(unitUI slot, System.Action<synergyUI> tip)
    {
        foreach (Image icon in new[] { slot.teamicon, slot.jobicon })
        {
            var badge = Obj(icon.name + "Badge", slot.transform);
            icon.transform.SetParent(Obj("frame", badge.transform).transform, false);
            if (!slot.inven) continue;
            badge.AddComponent<InvensynergyUI>();
            synergyUI s = badge.AddComponent<synergyUI>();
            (s.thisinven, s.thisteam) = (true, icon == slot.teamicon);
            tip(s);
        }
    }

    // The inventory badges' synergy tooltip: its name, bonus and ability texts, its icon and eight member slots (name
    // text, portrait); the call returned points a badge at it.
    static System.Action<synergyUI> SynergyTooltip()
    {
        GameObject ui = Obj("SynergyTooltip", Root, false);
        TextMeshProUGUI Text(string name, Transform parent) => Obj(name, parent).AddComponent<TextMeshProUGUI>();
        var (name, ex, state) = (Text("name", ui.transform), Text("ex", ui.transform), Text("state", ui.transform));
        Image icon = Obj("icon", ui.transform).AddComponent<Image>();
        GameObject[] members = Enumerable.Range(0, 8).Select(i =>
        {
            GameObject member = Obj("member" + i, ui.transform);
            member.AddComponent<Image>();
            Text("name", member.transform);
            Obj("portrait", member.transform).AddComponent<Image>();
            return member;
        }).ToArray();
        return s => (s.S_UI, s.S_Name, s.S_Ex, s.S_State, s.Icon, s.S_Char) = (ui, name, ex, state, icon, members);
    }

    // The shop's purchase dialog's confirm button (units and items alike): it buys and closes the dialog.
    static Button StoreConfirm()
    {
        Button yes = Obj("Yes", Store.RealBuy.transform).AddComponent<Button>();
        yes.onClick.AddListener(Store.realbuy);
        yes.onClick.AddListener(() => Store.RealBuy.SetActive(false));
        return yes;
    }

    public static void Shop()
    {
        SynergyIcons();
        Game.uieff.FeedbacksList.Add(new MMF_Scale());
        Game.uitwo.FeedbacksList.Add(new MMF_Image());

        // The fusion screen: an inventory copy of 100 slots and the three picks plus the result slot.
        fusionManager fm = Store.fusionManager;
        foreach (unitUI u in Row<unitUI>("FuInven", 100, fm.unituip.transform)) { u.inven = true; u.transform.SetParent(fm.unituip.transform, false); }
        // The rows' holders leave the grids, so that a grid's children are its slots only.
        foreach (Transform grid in new[] { fm.unituip.transform, Board.invencon.transform })
            foreach (Transform holder in grid.Cast<Transform>().Where(t => t.GetComponent<unitUI>() == null).ToList())
                holder.SetParent(Root, false);
        fm.unitUI_one = Row<unitUI>("FuPick", 1, fm.transform)[0];
        fm.unitUI_two = Row<unitUI>("FuPick", 1, fm.transform)[0];
        fm.unitUI_three = Row<unitUI>("FuPick", 1, fm.transform)[0];
        fm.powerupunit = Row<unitUI>("FuResult", 1, fm.transform)[0];
        fm.fusion_part = Enumerable.Range(0, 3).Select(i => Obj("part" + i, fm.transform, false)).ToArray();
        fm.fueff.AddComponent<Image>();
        System.Action<synergyUI> tip = SynergyTooltip();
        foreach (unitUI u in Board.unitUIs.Concat(Board.equnitUIs).Concat(fm.unituip.GetComponentsInChildren<unitUI>(true))
                     .Concat(new[] { fm.unitUI_one, fm.unitUI_two, fm.unitUI_three, fm.powerupunit }))
        {
            Badges(u, tip);
            u.unit_pre = null;   // no unit body until one is placed
        }

        // One unit prefab a row of the unit table (IngameScene.Units); its mana bar and green ring are separate prefabs.
        UnitKinds();
        Game.manabar = Engine.NewPrefab("manabar");
        var bars = new GameObject("canvas");
        bars.transform.SetParent(Game.manabar.transform, false);
        follow bar = Game.manabar.AddComponent<follow>();
        bar.thismanabar = true;
        Children(Children(bars, 1).transform.GetChild(0).gameObject, 2);
        (bar.bronz, bar.silver, bar.gold) = (Obj("bronz", bars.transform), Obj("silver", bars.transform), Obj("gold", bars.transform));
        Wire(bar);   // its rank badges
        bar.target = null;
        Game.greenring = Children(Engine.NewPrefab("greenring"), 3);   // one ring a level
        Game.fainting_star = Engine.NewPrefab("star");

        // The unit previews (the board's, shown with its holder, and the shop's, shown on a card's hover): one model a
        // unit under RawIcon, three stars.
        foreach (exui preview in new[] { Board.Exui, Store.Exui })
        {
            preview.RawIcon.SetActive(true);
            preview.RawIcon.AddComponent<AutoRotate>();
            foreach (Unitstate u in Units.Unitystate) Obj(u.name, preview.RawIcon.transform, false);
            Children(preview.star, 3);
        }
        exui ex = Board.Exui;
        ex.gameObject.SetActive(true);

        // The shop's unit cards buy on click; the purchase dialog's confirm button buys and closes it. Its buttons:
        // rerolls (their prices on them), locks (their lock icons on them), the castle heal, the board view (its check
        // mark on it); hovering its synergy icon shows the synergies.
        foreach (unit_storeui card in Store.unit_storeui) card.GetComponent<Button>().onClick.AddListener(Store.buy);
        UnitCardConfirm = StoreConfirm();
        Store.rerollgoldtext.transform.SetParent(Btn("Reroll", Store.transform, Store.reroll).transform, false);
        Store.itemrerollgoldtext.transform.SetParent(Btn("ItemReroll", Store.transform, Store.itemreroll).transform, false);
        Store.unit_lockuiimg.transform.SetParent(Btn("UnitLock", Store.transform, Store.unitlockui).transform, false);
        Store.castleHealBTN.onClick.AddListener(Store.CastleHeal);
        Store.Boradnowcheck.transform.SetParent(Btn("BoardView", Store.transform, Store.boardcheck).transform, false);
        GameObject synergies = Obj("SynergyIcon", Store.transform);
        synergies.AddComponent<Image>();
        synergies.AddComponent<synergy_Icon>();

        // The board: the inventory grids show with their screens; slots open on click, five to a row on screen; rows 5-9
        // and 10-14 sit under the "Lock" covers (bought with gems); the canvas raycaster finds the slot under a drag.
        Board.fusion = fm.gameObject;
        Board.invencon.SetActive(true);
        fm.unituip.SetActive(true);
        Board.graphicRaycaster = Root.gameObject.AddComponent<GraphicRaycaster>();
        for (int i = 0; i < Board.equnitUIs.Count; i++)
        {
            Board.ingame_pos.transform.GetChild(i).position = new Vector3(i % 5 * 2, 0, i / 5 * 2);
            unitUI slot = Board.equnitUIs[i];
            slot.transform.position = new Vector3(i % 5 * 110, -(i / 5) * 110, 0);
            slot.GetComponent<Button>().interactable = i < 25;
        }
        foreach (var (cover, row) in new[] { (Board.lock_1, 7), (Board.lock_2, 12) })
        {
            cover.name = "Lock";
            cover.SetActive(true);
            cover.transform.position = new Vector3(220, -row * 110, 0);
            ((RectTransform)cover.transform).sizeDelta = new Vector2(550, 550);
            cover.AddComponent<Image>();
            cover.AddComponent<Button>().onClick.AddListener(Board.Ullock);
        }
        foreach (unitUI slot in Board.unitUIs.Concat(Board.equnitUIs)) slot.GetComponent<Button>().onClick.AddListener(slot.selectthis);
        ex.EQBtn.AddComponent<Button>().onClick.AddListener(Board.eqbtn);
        ex.UN_eq.AddComponent<Button>().onClick.AddListener(Board.UnEQ);
        Button yes = Obj("Yes", Board.realbuyui.transform).AddComponent<Button>();
        yes.onClick.AddListener(Board.RealBuy);
        yes.onClick.AddListener(() => Game.DeactivateObject(Board.realbuyui));
        // The board's buttons: the details' sell (the tutorial's Sellbtn), sell all, unequip all, one more unit, the
        // item tab (the tutorial's itembtn; the unit tab is TuBoardTab), the synergy and fusion tabs.
        Tutorial.Sellbtn.transform.SetParent(ex.transform, false);
        Tutorial.Sellbtn.onClick.AddListener(() => Board.Sell());
        Btn("SellAll", Board.transform, Board.AllSell);
        Btn("UnequipAll", Board.transform, Board.AllUEQ);
        Btn("UnitPlus", Board.transform, Board.UnitPlus);
        Tutorial.itembtn.transform.SetParent(Board.transform, false);
        Tutorial.itembtn_store.transform.SetParent(Store.transform, false);   // the shop's item tab
        Btn("SynergyTab", Board.transform, Board.Selectui_Synge);
        // Its ways out: back to the shop, or back to the field (opened there with I, time stopped).
        Button toShop = Board.Store_Go.AddComponent<Button>();
        toShop.onClick.AddListener(() => Game.DeactivateObject(Game.inven));
        toShop.onClick.AddListener(() => Game.ActivateObject(Store.gameObject));
        Board.Game_Go.AddComponent<Button>().onClick.AddListener(() => Game.DeactivateObjectTimeScaleOne(Game.inven));
        Btn("FusionTab", Board.transform, Board.Selectui_fusion);

        // The fusion screen: its inventory slots pick, the picks give back, the button fuses.
        foreach (unitUI slot in fm.unituip.GetComponentsInChildren<unitUI>(true)) slot.GetComponent<Button>().onClick.AddListener(fm.fusionSet);
        foreach (unitUI pick in new[] { fm.unitUI_one, fm.unitUI_two, fm.unitUI_three }) pick.GetComponent<Button>().onClick.AddListener(fm.fusionUeq);
        fm.fusionbtn.onClick.AddListener(fm.fusionGo);
        fm.fusionbtn.interactable = false;

        // The unit offer: three cards to pick from and the button that takes the pick.
        Unitget get = Game.unitget;
        get.UUU = Row<Unitgetunitui>("Offer", 3, get.transform).ToArray();
        foreach (Unitgetunitui card in get.UUU) card.GetComponent<Button>().onClick.AddListener(get.selectunit);
        get.selectbtn.onClick.AddListener(get.selectgo);
    }
}
