using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static IngameScene;

// What tests set up on the host's in-game scene (IngameScene): the scene built with the tutorial done, woken, a fight
// or the shop under way, foes and units placed, strikes, and the sheets a test needs.
public static class Fixtures
{
    // The scene of a stage and hero, the tutorial already done, no gold.
    public static GameManager Build(int stage = 0, int charcount = 0)
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        IngameScene.Build(stage, charcount);
        Game.Gold = 0;   // purses counted from nothing
        return Game;
    }

    // The scene woken, and one frame run (Start).
    public static void Start()
    {
        Wake();
        Engine.Step();
    }

    // A first game: the tutorial runs, its skills on a longer cooldown.
    public static void TutorialOn()
    {
        PlayerPrefs.SetInt("Tutorial", 0);
        Hero.Luna_Qskill_coolMax = Hero.Luna_Mouseskill_coolMax = 5;
    }

    // The wave and mob sheets for a test, and a hero who lives through a wave's touches.
    public static void Waves(int count = 3, float hp = 10, float bossHp = 100)
    {
        WaveSheets(count, hp, bossHp);
        Hero.Default_state.hp = 1000;
    }

    // The scene woken, the shop open and rolled.
    public static void OpenShop()
    {
        Build();
        Start();
        Engine.Step(2);
    }

    // The scene woken for a fight, the shop closed as a wave start does (time running, wave on, no wall built).
    public static GameManager Fight(int charcount = 0, int weapon = 0)
    {
        Build(0, charcount);
        charmanager.Instance.myweapon = weapon;
        Engine.SetMouse(new Vector3(960, 1000, 0));   // the cursor ahead of the hero: swings face +z
        Start();
        Hero.dashcount = 2;
        Field();
        Game.wavestart = true;
        return Game;
    }

    // Spawns a mob of the sheet (GameManager.mobSpawn) with these stats, arrived at pos and free to act.
    public static monster Foe(Vector3 pos, float hp = 100, float damage = 5, float dis = 1, string T_state = "문", string A_state = "플레이어",
        float speed = 0, GameObject prefab = null, float cool = 1)
    {
        Game.mobSpawn(null, new mobstate { name = "mob", prefab = prefab ?? MobPrefab, hp = hp, attackdamage = damage, attackcool = cool, dis = dis,
            scale = 1, speed = speed, T_state = T_state, A_state = A_state }, false);
        monster m = Game.NowSpawnmobs[Game.NowSpawnmobs.Count - 1].GetComponent<monster>();
        m.transform.DOKill(true);
        m.transform.position = pos;
        return m;
    }


    // The scene's prefab of a unit kind (its first row in the unit table).
    public static T Kind<T>() where T : Unit => Units.Unitystate.Select(u => u.prefab_unit.GetComponent<T>()).First(u => u != null);

    // Places unit `row` of the unit table as a board slot does (unitUI): the prefab (as that unit) at pos with a mana bar
    // and ring, then the synergies are checked.
    public static T Place<T>(T prefab, int row, Vector3 pos, int lv = 0) where T : Unit
    {
        Unitstate us = Units.Unitystate[row].DeepCopy();
        us.Lv = lv;
        GameObject go = Object.Instantiate(prefab.gameObject, pos, Quaternion.Euler(0, 45, 0));
        T unit = go.GetComponent<T>();
        unit.Name = us.name;
        unit.savepos = pos;
        GameObject bar = Object.Instantiate(Game.manabar, pos, Quaternion.identity);
        bar.GetComponent<follow>().target = go;
        unit.manabar = bar.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>();
        unit.US = us;
        GameObject ring = Object.Instantiate(Game.greenring, pos, Quaternion.identity);
        ring.transform.SetParent(go.transform);
        unit.greenring = ring;
        Game.nowUnits.Add(us);
        Game.nowunits_Pre.Add(unit);
        Game.SynergyCheck();
        return unit;
    }


    // The field as a wave leaves it: the shop closed, the HUD on, time running.
    public static void Field()
    {
        Store.gameObject.SetActive(false);
        Game.ingameui.SetActive(true);
        Time.timeScale = 1;
    }

    // A swing of the hero's that lands on the monster on the next physics step (tag Player_Attack, a Damage).
    public static GameObject Strike(monster m, float damage)
    {
        GameObject box = Obj("swing");
        box.tag = "Player_Attack";
        box.AddComponent<Damage>().damage = damage;
        Hitbox(box, Vector3.zero, Vector3.one * 3);
        box.transform.position = m.transform.position;
        Object.Destroy(box, 0.1f);
        return box;
    }


    // The hero holds every item of the scene's sheet of this rarity but these, so the shop and curses draw from them.
    public static void HoldAllBut(ItemRare rare, params string[] names)
    {
        foreach (item i in Items.items.Where(i => i.Rare == rare && !names.Contains(i.Name))) Items.GetItem(i);
    }

    // A synergy badge (team or job) with the tooltip it opens: the panel's name, bonus and ability texts, its icon and
    // eight member slots (name text, portrait).
    public static synergyUI Badge(bool isTeam, team t = default, Job j = default, bool store = true)
    {
        synergyUI b = Obj("Badge", Store.transform).AddComponent<synergyUI>();
        b.thisteam = isTeam; b.team = t; b.job = j; b.thisstore = store;
        Obj("icon", b.transform).AddComponent<Image>().sprite = new Sprite { name = "badge" };
        Children(b.transform.GetChild(0).gameObject, 1);
        b.S_UI = Obj("Tooltip", Store.transform, false);
        b.S_Name = Obj("name", b.S_UI.transform).AddComponent<TMPro.TextMeshProUGUI>();
        b.S_Ex = Obj("ex", b.S_UI.transform).AddComponent<TMPro.TextMeshProUGUI>();
        b.S_State = Obj("state", b.S_UI.transform).AddComponent<TMPro.TextMeshProUGUI>();
        b.Icon = Obj("icon", b.S_UI.transform).AddComponent<Image>();
        b.S_Char = Enumerable.Range(0, 8).Select(i =>
        {
            GameObject member = Obj("member" + i, b.S_UI.transform);
            member.AddComponent<Image>();
            Obj("name", member.transform).AddComponent<TMPro.TextMeshProUGUI>();
            Obj("portrait", member.transform).AddComponent<Image>();
            return member;
        }).ToArray();
        return b;
    }
}
