using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The in-game scene ("Ingame") as the editor would hold it, built in code: the real managers joined as the game joins
// them, every part in IngameScene.*.cs, every other inspector link a blank placeholder. The host loads it; tests build
// it, then set what their job needs.
public static partial class IngameScene
{
    public static Transform Root;
    public static GameManager Game;
    public static Player Hero;
    public static storemanager Store;
    public static Unit_Board Board;
    public static ItemManager Items;
    public static UnitManager Units;
    public static RiskManager Risks;
    public static EscManager Esc;
    public static TutorialManager Tutorial;
    public static CameraManager Cam;

    // An object under the scene root (or a parent), inactive until the scene starts.
    public static GameObject Obj(string name, Transform parent = null, bool active = true) => TitleScene.Obj(name, parent ?? Root, active);

    public static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    // Gives a GameObject n children, each with an Image (the usual slot/icon layout).
    public static GameObject Children(GameObject go, int n, bool active = true)
    {
        for (int i = go.transform.childCount; i < n; i++) Obj(go.name + i, go.transform, active).AddComponent<Image>();
        return go;
    }

    // Fills every empty inspector link of a script with a blank placeholder: panels start closed, components and art
    // are fresh and blank. Links to the game's own scripts are left for the builder to join.
    public static void Wire(Component c)
    {
        for (Type t = c.GetType(); t != null && t.Assembly == typeof(GameManager).Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                Type ft = f.FieldType;
                if (ft == typeof(TMP_Text)) ft = typeof(TextMeshProUGUI);
                else if (ft.IsAbstract && ft.IsAssignableFrom(typeof(Image))) ft = typeof(Image);
                if (!typeof(UnityEngine.Object).IsAssignableFrom(ft) || ft.IsAbstract || ft.Assembly != typeof(GameObject).Assembly) continue;
                if ((UnityEngine.Object)f.GetValue(c) != null) continue;
                if (ft == typeof(GameObject)) f.SetValue(c, Obj(f.Name, c.transform, false));
                else if (typeof(Transform).IsAssignableFrom(ft)) f.SetValue(c, Obj(f.Name, c.transform).transform);
                else if (typeof(Component).IsAssignableFrom(ft)) f.SetValue(c, Obj(f.Name, c.transform).AddComponent(ft));
                else if (ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
            }
    }

    // A script on its own object, inactive until the scene wakes (Panel: its links wired).
    public static T Script<T>(string name, Transform parent = null) where T : Component => Obj(name, parent, false).AddComponent<T>();

    public static T Panel<T>(string name, Transform parent = null) where T : Component
    {
        T s = Script<T>(name, parent);
        Wire(s);
        return s;
    }

    // A row of cards, each its own object with an Image and the script, under one parent (under a holder).
    public static List<T> Row<T>(string name, int n, Transform parent) where T : Component
    {
        var row = Obj(name, Obj(name + "Holder", parent).transform).transform;
        return Enumerable.Range(0, n).Select(i =>
        {
            GameObject go = Obj(name + i, row);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            T t = go.AddComponent<T>();
            Wire(t);
            return t;
        }).ToList();
    }

    // The unit table: 30 units, 20 always offered (common, rare, legendary) and 10 boss-rush ones (bosses); the rows the
    // code finds by name carry it (슬레이어 a slayer, 상점주인 a storeman, 기관사 a MerryGold, 용병 a Peyote).
    public static List<Unitstate> UnitTable()
    {
        var teams = (team[])Enum.GetValues(typeof(team));
        var jobs = (Job[])Enum.GetValues(typeof(Job));
        return Enumerable.Range(0, 30).Select(i => new Unitstate
        {
            name = i switch { 10 => "슬레이어", 11 => "상점주인", 16 => "기관사", 17 => "용병", _ => "unit" + i },
            rare = i >= 20 ? rare.보스 : i < 10 ? rare.일반 : i < 16 ? rare.희귀 : rare.전설,
            team = teams[i % teams.Length],
            Job = jobs[i % jobs.Length],
            img = new Sprite(),
            attackpower = 10, attackspeed = 1, mana = 100, criper = 0, cridamage = 1.5f, dis = 5,
        }).ToList();
    }

    // The item sheet: a row for each item ItemManager.itemPower names, under the situation whose switch names it (저승의 룬
    // the shop's rune), the rarities in turn from the shop's fallback "작은 고기". The shop's cards offer the first 68 rows
    // and past them only the runes, awakenings and memories whose synergy or unit is on: those come last.
    public static readonly string[][] ItemRows =
    {
        new[] { "작은 고기", "Normal", "None" }, new[] { "작은 칼", "Rare", "None" }, new[] { "작은 신발", "Unique", "None" },
        new[] { "작은 화살", "Legendary", "None" }, new[] { "작은 망치", "Normal", "None" }, new[] { "작은 망토", "Rare", "None" },
        new[] { "낡은 깃발", "Unique", "None" }, new[] { "작은 마나석", "Legendary", "None" }, new[] { "단단한 벽돌", "Normal", "None" },
        new[] { "파동", "Rare", "None" }, new[] { "증원", "Unique", "None" }, new[] { "질주", "Legendary", "None" }, new[] { "전사의 검", "Normal", "None" },
        new[] { "도적의 신발", "Rare", "None" }, new[] { "궁수의 화살", "Unique", "None" }, new[] { "성기사의 망치", "Legendary", "None" },
        new[] { "영웅의 망토", "Normal", "None" }, new[] { "마력의 깃발", "Rare", "None" }, new[] { "마나 원석", "Unique", "None" },
        new[] { "심판의 검", "Legendary", "None" }, new[] { "사기 증진", "Normal", "None" }, new[] { "전설상점", "Rare", "None" },
        new[] { "돈뭉치", "Unique", "None" }, new[] { "던전영혼 검", "Legendary", "None" }, new[] { "번개 마법", "Normal", "None" },
        new[] { "메테오", "Rare", "None" }, new[] { "날카로운 칼", "Unique", "None" }, new[] { "신속한 신발", "Legendary", "None" },
        new[] { "가벼운 화살", "Normal", "None" }, new[] { "묵직한 망치", "Rare", "None" }, new[] { "마법망토", "Unique", "None" },
        new[] { "왕국 깃발", "Legendary", "None" }, new[] { "큰 마나석", "Normal", "None" }, new[] { "낡은 동전", "Rare", "None" },
        new[] { "게시판", "Unique", "None" }, new[] { "발굴 삽", "Legendary", "None" }, new[] { "신병", "Normal", "None" }, new[] { "파티 고용", "Rare", "None" },
        new[] { "솔로", "Unique", "None" }, new[] { "과속", "Legendary", "None" }, new[] { "이사", "Normal", "None" }, new[] { "화염구", "Rare", "None" },
        new[] { "푸른 불", "Unique", "None" }, new[] { "방출기", "Legendary", "None" }, new[] { "마법사", "Normal", "None" }, new[] { "검사", "Rare", "None" },
        new[] { "드루이드", "Unique", "None" }, new[] { "세일", "Legendary", "None" }, new[] { "고급 용병", "Normal", "None" },
        new[] { "천사의 링", "Rare", "None" }, new[] { "바이킹의 망치", "Unique", "None" }, new[] { "물약상인의 포션", "Legendary", "None" },
        new[] { "수리공의 렌치", "Normal", "None" }, new[] { "대포알", "Rare", "None" }, new[] { "용병의 권총", "Unique", "None" },
        new[] { "강화 타격", "Legendary", "attack" }, new[] { "마력 지팡이", "Normal", "Bounce" }, new[] { "복제 지팡이", "Rare", "Bounce" },
        new[] { "복제석", "Unique", "Buy_Unit" }, new[] { "방패", "Legendary", "Castle_Hit" }, new[] { "초록 망토", "Normal", "Dash" },
        new[] { "붉은 망토", "Rare", "Dash" }, new[] { "시체 폭탄", "Unique", "enemy_death" }, new[] { "저주 마법진", "Legendary", "enemy_spawn" },
        new[] { "약점 공격", "Normal", "enemy_spawn" }, new[] { "회심의 일격", "Rare", "enemy_spawn" }, new[] { "검기 마법", "Unique", "Player_Attack" },
        new[] { "화살", "Legendary", "Player_Attack" }, new[] { "충격파", "Normal", "Player_Attack" }, new[] { "거대 충격파", "Rare", "Player_Attack" },
        new[] { "쌍검 마법", "Unique", "Player_Attack" }, new[] { "분노", "Legendary", "Player_Hit" }, new[] { "상인의 가계부", "Normal", "Synergy" },
        new[] { "분쇄자의 망치", "Rare", "Synergy" }, new[] { "정비사의 랜치", "Unique", "Synergy" }, new[] { "전사의 투구", "Legendary", "Synergy" },
        new[] { "속도광의 바퀴", "Normal", "Synergy" }, new[] { "이계의 별", "Rare", "Synergy" }, new[] { "연주자의 음표", "Unique", "Synergy" },
        new[] { "함정부품", "Legendary", "Synergy" }, new[] { "황야의 보석", "Normal", "Synergy" }, new[] { "이상한 돌", "Rare", "Synergy" },
        new[] { "저주사의 마법", "Unique", "Synergy" }, new[] { "초월자의 힘", "Legendary", "Synergy" }, new[] { "판타지 마나", "Normal", "Synergy" },
        new[] { "질주의 룬", "Rare", "Synergy" }, new[] { "슬레이어의 투자", "Unique", "Synergy" }, new[] { "방랑자의 폭탄", "Legendary", "Synergy" },
        new[] { "정화자의 망치", "Normal", "Synergy" }, new[] { "기관사의 총알", "Rare", "Synergy" }, new[] { "작은기사의 정신", "Unique", "Synergy" },
        new[] { "귀신들린차의 엔진", "Legendary", "Synergy" }, new[] { "간식", "Normal", "Unit_Attack" }, new[] { "보호막", "Rare", "WaveStart" },
        new[] { "초기 자금", "Unique", "WaveStart" }, new[] { "레이저포", "Legendary", "WaveStart" }, new[] { "괴물소환", "Normal", "WaveStart" },
        new[] { "보석주머니", "Rare", "WaveStart" }, new[] { "대규모 방출", "Unique", "WaveStart" }, new[] { "저주각성", "Legendary", "None" },
        new[] { "상인각성", "Normal", "None" }, new[] { "분쇄각성", "Rare", "None" }, new[] { "정비각성", "Unique", "None" },
        new[] { "전사각성", "Legendary", "None" }, new[] { "속도각성", "Normal", "None" }, new[] { "초월각성", "Rare", "None" },
        new[] { "저승각성", "Unique", "None" }, new[] { "던전각성", "Legendary", "None" }, new[] { "판타지각성", "Normal", "None" },
        new[] { "이계각성", "Rare", "None" }, new[] { "연주각성", "Unique", "None" }, new[] { "함정각성", "Legendary", "None" },
        new[] { "황야각성", "Normal", "None" }, new[] { "기사각성", "Rare", "None" }, new[] { "이상현상각성", "Unique", "None" },
        new[] { "질투 영혼의 기억", "Legendary", "None" }, new[] { "천사의 기억", "Normal", "None" }, new[] { "질주 영혼의 기억", "Rare", "None" },
        new[] { "상점주인의 기억", "Unique", "None" }, new[] { "바이킹의 기억", "Legendary", "None" }, new[] { "슬레이어의 기억", "Normal", "None" },
        new[] { "대장장이의 기억", "Rare", "None" }, new[] { "물약상인의 기억", "Unique", "None" }, new[] { "방랑자의 기억", "Legendary", "None" },
        new[] { "저주마녀의 기억", "Normal", "None" }, new[] { "수리공의 기억", "Rare", "None" }, new[] { "정화자의 기억", "Unique", "None" },
        new[] { "하루의 기억", "Legendary", "None" }, new[] { "가시함정의 기억", "Normal", "None" }, new[] { "대포의 기억", "Rare", "None" },
        new[] { "용병의 기억", "Unique", "None" }, new[] { "기관사의 기억", "Legendary", "None" }, new[] { "작은 기사의 기억", "Normal", "None" },
        new[] { "귀신들린차의 기억", "Rare", "None" }, new[] { "기묘한 표지판의 기억", "Unique", "None" }, new[] { "저주의 룬", "Legendary", "Skill" },
        new[] { "상인의 룬", "Normal", "Skill" }, new[] { "분쇄의 룬", "Rare", "Skill" }, new[] { "정비의 룬", "Unique", "Skill" },
        new[] { "전사의 룬", "Legendary", "Skill" }, new[] { "속도의 룬", "Normal", "Skill" }, new[] { "초월의 룬", "Rare", "Skill" },
        new[] { "저승의 룬", "Unique", "Skill" }, new[] { "던전의 룬", "Legendary", "Skill" }, new[] { "판타지 룬", "Normal", "Skill" },
        new[] { "이계의 룬", "Rare", "Skill" }, new[] { "연주의 룬", "Unique", "Skill" }, new[] { "함정의 룬", "Legendary", "Skill" },
        new[] { "황야의 룬", "Normal", "Skill" }, new[] { "기사의 룬", "Rare", "Skill" }, new[] { "이상한 룬", "Unique", "Skill" },
    };

    // The curse sheet: nine curses a tier, three tiers.
    public static readonly string[] RiskNames = new[] { "증식 저주", "체력 저주", "가속 저주", "시간의 저주", "연기의 저주", "저속 저주", "중력장의 저주", "빈곤의 저주", "마나의 저주" }
        .SelectMany(n => new[] { 1, 2, 3 }.Select(lv => (n, lv))).OrderBy(x => x.lv).Select(x => x.n + " Lv" + x.lv).ToArray();

    // A wave gauge: one mark a wave, each with a mark a hero.
    public static void WaveMarks(GameObject gauge)
    {
        gauge.AddComponent<Image>();
        foreach (Transform wave in Children(gauge, 5).transform) Children(wave.gameObject, 2, false);
    }

    // Builds the whole scene for a stage and hero, its managers wired; nothing has woken yet until Wake() is called.
    public static GameManager Build(int stage = 0, int charcount = 0)
    {
        Root = new GameObject("Ingame", typeof(RectTransform), typeof(Canvas)).transform;
        if (StartManager.Instance == null) new GameObject("StartManager", typeof(StartManager));
        if (charmanager.Instance == null) new GameObject("charmanager", typeof(charmanager));
        StartManager.Instance.stage = stage;
        charmanager.Instance.charcount = charcount;
        Add<UnityEngine.EventSystems.EventSystem>("EventSystem");
        // The main camera sits on a rig that CameraManager moves after the hero.
        var cam = Obj("Main Camera", Obj("CameraRig").transform, false);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        Cam = cam.AddComponent<CameraManager>();
        Wire(Cam);

        Esc = Panel<EscManager>("EscManager");

        Game = Script<GameManager>("GameManager");
        Game.Maps = Enumerable.Range(0, 10).Select(i => Obj("Map" + i)).ToList();
        Game.waveDate = ScriptableObject.CreateInstance<WaveData>();
        Game.mobdata = ScriptableObject.CreateInstance<mobdata>();
        Wire(Game);

        Units = Script<UnitManager>("UnitManager");
        Units.unitdata = ScriptableObject.CreateInstance<Unitdata>();
        Units.Unitystate = UnitTable();
        Wire(Units);
        Items = Script<ItemManager>("ItemManager");
        Items.ItemData = ScriptableObject.CreateInstance<ItemData>();
        Items.ItemData.Sheet1 = ItemRows.Select(r => new ItemData.Row { Name = r[0], Ex = r[0] + "_ex", Rare = r[1], situation = r[2] }).ToList();
        Items.items = ItemRows.Select(r => new item { icon = new Sprite() }).ToList();
        Wire(Items);
        Risks = Script<RiskManager>("RiskManager");
        Risks.riskso = ScriptableObject.CreateInstance<RiskSO>();
        Risks.riskso.Sheet1 = RiskNames.Select(n => new RiskSO.Row { Name = n, Ex = n + "_ex" }).ToList();
        Risks.Risks = RiskNames.Select(n => new Risk { img = new Sprite() }).ToList();
        Wire(Risks);
        Tutorial = Panel<TutorialManager>("TutorialManager");

        Hero = Script<Player>("Player");
        Hero.tag = "Player";
        Hero.gameObject.AddComponent<AudioSource>();
        Hero.gameObject.AddComponent<Rigidbody>();
        Hero.gameObject.AddComponent<BoxCollider>();
        Wire(Hero);
        Children(Hero.Qskillui_icon.gameObject, 1);
        Children(Hero.Mskillui_icon.gameObject, 1);
        Children(Hero.LunaWeapons, 11, false);
        Children(Hero.solWeapons, 11, false);
        Game.player = Hero;

        Board = Panel<Unit_Board>("Unit_Board");
        Board.unitUIs = Row<unitUI>("Inven", 100, Board.invencon.transform);
        foreach (unitUI u in Board.unitUIs) { u.inven = true; u.transform.SetParent(Board.invencon.transform, false); }
        Board.equnitUIs = Row<unitUI>("Slot", 75, Board.transform);
        foreach (unitUI u in Board.equnitUIs) u.thisboard_IN = true;
        Children(Board.ingame_pos, 75);
        Children(Children(Board.unis_borad, 1).transform.GetChild(0).gameObject, 1);
        Game.inven = Board.gameObject;
        Store = Script<storemanager>("storemanager");
        Store.unit_Board = Board;
        Store.gameManager = Game;
        Wire(Store);
        Game.storemanager = Store;
        Board.Exui = Panel<exui>("Exui", Obj("ExuiHolder", Root, false).transform);   // the board shows and hides its holder
        Store.Exui = Panel<exui>("StoreExui", Store.transform);   // the shop shows and hides the panel itself
        Store.fusionManager = Panel<fusionManager>("fusionManager", Board.transform);   // the board's fusion tab
        Store.unit_storeui = Row<unit_storeui>("UnitCard", 5, Store.transform);
        Store.artifactUIs = Row<ArtifactUI>("ItemCard", 3, Store.transform);
        Store.Riskuis = Row<RiskUI>("RiskCard", 3, Store.transform).ToArray();
        for (int i = 0; i < 3; i++)
        {
            RiskUI r = Store.Riskuis[i];
            r.lv = i;
            r.artifactUI_Risks = Row<ArtifactUI_Risk>("Reward", 3, r.transform).ToArray();
            foreach (ArtifactUI_Risk a in r.artifactUI_Risks) Children(a.gameObject, 3);
        }
        Store.items = new List<storemanager.Weightedrare>
        {
            new storemanager.Weightedrare { rare = rare.일반, weight = 60 },
            new storemanager.Weightedrare { rare = rare.희귀, weight = 30 },
            new storemanager.Weightedrare { rare = rare.전설, weight = 10 },
        };
        Store.Unit_board = Board.gameObject;
        WaveMarks(Store.stagecheckui);

        Game.buildingGet = Panel<BuildingManager>("BuildingManager");
        Game.castleSC = Panel<castle>("castle");
        Game.castleSC.gameObject.SetActive(true);
        Game.unitget = Panel<Unitget>("Unitget");
        Game.SelectRiskUI = Panel<RiskUI>("SelectRiskUI");
        Game.timer = Panel<UnscaledTimer>("timer");
        Game.stateon = Panel<stateOn>("stateon");

        // The unit sheet as imported: each team's and job's members are the table's rows of it.
        Units.unitdata.Sheet1 = Units.Unitystate.ConvertAll(u => new Unitdata.Row
        {
            name = u.name, Rare = u.rare.ToString(), team = u.team, Job = u.Job, attackpower = u.attackpower, attackspeed = u.attackspeed,
            mana = u.mana, criper = u.criper, cridamage = u.cridamage, dis = u.dis,
        });
        // The castle the mobs go for; no wall or tower built yet (the broken wall shown).
        Game.castle = Game.castleSC.gameObject;
        Game.castleSC.hpMax = 1000;
        Game.castleSC.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Game.castleSC.transform.position = new Vector3(-30, 0, -30);   // on the mobs' heading (-135°) from the spawn
        Game.wallbreak.SetActive(true);
        Hero.Tower_sliverha = null;
        Game.mobcounttext.gameObject.AddComponent<Febucci.UI.TextAnimator_TMP>();
        Game.monsterDieAU = new[] { new AudioClip() };
        Game.Gold = 3000;   // a run starts with a common unit's price
        // The hero's own body, camera, stats and sounds.
        Hero.playerrid = Hero.GetComponent<Rigidbody>();
        Hero.playerrid.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;   // he stays on the ground
        Hero.mainCamera = cam.GetComponent<Camera>();
        Cam.Player = Hero.gameObject;
        Hero.Default_state = new state { hp = 100, attackdamage = 10, attackcool = 0.5f, speed = 5, cridamage = 150, dashcount_Max = 2, attackscale = 1 };
        Hero.Luna_Qskill_coolMax = Hero.Solar_Qskill_coolMax = 1;
        Hero.Luna_Mouseskill_coolMax = Hero.Solar_Mouseskill_coolMax = 0.5f;
        foreach (GameObject g in new[] { Hero.dasheff.gameObject, Hero.Solar_Qskillpre }) if (g.GetComponent<AudioSource>() == null) g.AddComponent<AudioSource>();
        // The dash charges' icons, as many as he can have: 2, the cloaks' 1 + 3 + 2 and 질주's one a synergy (7 jobs, 9 teams).
        Children(Hero.Dash_manager, 24);
        foreach (Transform d in Hero.Dash_manager.transform) Children(d.gameObject, 3);

        Shop();
        Combat();
        Waves();
        ItemParts();
        Buildings();
        TutorialSteps();
        return Game;
    }

    // Wakes the scene as a load does: every manager's object turns on (Awake, OnEnable); the next frame runs Start.
    public static void Wake()
    {
        foreach (var s in new Component[] { Esc, Game, Units, Items, Risks, Tutorial, Hero, Store, Cam })
            if (s != null) s.gameObject.SetActive(true);
    }
}
