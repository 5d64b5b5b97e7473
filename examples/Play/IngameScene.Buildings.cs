using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The building panel's parts (offers, Realbuy confirm, the clear screen's close) and the spires in the map, on top of
// the wave parts (IngameScene.Waves).
public static partial class IngameScene
{
    // A button under a parent whose click runs call (the inspector's OnClick).
    public static Button Btn(string name, Transform parent, UnityEngine.Events.UnityAction call)
    {
        Button b = TitleScene.Btn(name, parent, call);
        b.gameObject.AddComponent<Image>();
        return b;
    }

    public static Button RealbuyYes, BuildingNext;

    // The parts the panel flow needs before the scene wakes: the boss clear screen closes on its OK, the Realbuy
    // confirm runs BuildingManager.realbuy, the no-point dialog closes on its Close, the panel's Next closes it and
    // opens the shop; no jandi on the map, the shop's wave gauge.
    public static void Buildings()
    {
        Game.jandi = new GameObject[0];
        Btn("OK", Game.Clear_state.transform, () => Game.Clear_state.SetActive(false));
        RealbuyYes = Btn("Yes", Game.buildingGet.Realbuy.transform, Game.buildingGet.realbuy);
        Btn("Close", Game.buildingGet.nomoney.transform, () => Game.DeactivateObject(Game.buildingGet.nomoney));
        BuildingNext = Btn("Next", Game.buildingGet.transform, Game.volumeOn);
        BuildingNext.onClick.AddListener(Game.storeOM_Invoke);
        BuildingNext.onClick.AddListener(() => Game.buildingGet.gameObject.SetActive(false));
        Spires();
        Wall();
    }

    // The spires a point builds, each in the map and off until built: the spire first, then those that grow from it, in
    // two rows either side; all along the mobs' way (x = z) within a tower's range (no body: mobs walk through them).
    static readonly string[] Grown = { "어둠의 첨탑", "용의 첨탑", "마법의 첨탑", "천문학자의 첨탑", "악몽의 첨탑", "심해의 첨탑",
        "고룡의 첨탑", "비룡의 첨탑", "귀환의 첨탑", "결속의 첨탑", "은하의 첨탑", "별의 첨탑" };

    static void Spires()
    {
        BudilingUI first = Offer("첨탑", Tower("첨탑", new Vector3(0, 0, 0)).gameObject);
        first.childs = Grown.Select((name, i) =>
        {
            Tower t = Tower(name, new Vector3(i % 6 * 8 - 20, 0, i % 6 * 8 - 20 + (i < 6 ? 4 : -4)));
            // Their shots: a blast that flies, one that stands where it lands, or the homing shot.
            if (name == "마법의 첨탑" || name == "귀환의 첨탑" || name == "결속의 첨탑") t.Towerpre = Timed(Shot<attack_enemy>(name + "Shot"), 2);
            else if (name == "심해의 첨탑" || name == "고룡의 첨탑") t.Towerpre = Blast(name + "Shot");
            t.towerboom = Blast("towerboom");
            return Offer(name, t.gameObject, false).gameObject;
        }).ToList();
    }

    // The wall a point builds, off until built, on the mobs' way before the castle (the broken wall on its spot, where the
    // mobs stop while it stands): the holder (its box the wall's body; the wave start sets it up again) and the wall that
    // takes the mobs' hits (GameManager.Wall_B), its shock (Player.wallele) a blast around it.
    static void Wall()
    {
        GameObject building = Obj("WallBuilding", Root, false);
        GameObject holder = Obj("WallHolder", building.transform);
        holder.AddComponent<BoxCollider>();
        holder.transform.position = Game.wallbreak.transform.position = new Vector3(-15, 0, -15);
        Wall_Buliding wall = Obj("Wall", holder.transform).AddComponent<Wall_Buliding>();
        wall.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        wall.hp = wall.Maxhp = 500;
        wall.elepre = Blast("elewall");
        Game.Wall_B = wall.gameObject;
        Offer("벽", building);
    }

    // An offer on the building panel: a button that runs setOn, building thispre when bought.
    public static BudilingUI Offer(string name, GameObject thispre, bool btnins = true)
    {
        Button b = Btn(name, Game.buildingGet.transform, null);
        BudilingUI ui = b.gameObject.AddComponent<BudilingUI>();
        Wire(ui);
        ui.btnins = btnins;
        ui.childs = new System.Collections.Generic.List<GameObject>();
        ui.thisBuilding = new buildingex { Name = name, Ex = name + "_ex", icon = new Sprite(), thispre = thispre };
        b.onClick.AddListener(ui.setOn);
        return ui;
    }

    // A tower in the map, off until built: a head that turns (its child the barrel), the muzzle and a homing shot.
    public static Tower Tower(string name, Vector3 pos)
    {
        Tower t = Obj(name, Root, false).AddComponent<Tower>();
        t.transform.position = pos;
        t.thisname = name;
        t.thePo = Obj("Head", t.transform);
        Obj("Barrel", t.thePo.transform);
        t.Spawnpos = Obj("Muzzle", t.transform);
        t.Towerpre = Engine.NewPrefab("TowerShot");
        t.Towerpre.AddComponent<Homing>();
        return t;
    }
}
