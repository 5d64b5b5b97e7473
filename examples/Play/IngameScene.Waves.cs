using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

// The wave parts of the in-game scene: the wave and mob sheets with their prefabs, the spawn points, each stage's door
// and cutscenes, the camera rig, the music player, the boss bar and the buttons that start a wave or skip a cutscene.
public static partial class IngameScene
{
    public static SoundManager Sound;
    public static GameObject MobPrefab;

    // The wave and mob sheets: `count` mobs a wave (each stage's first four rows; its fifth, the boss wave, has one), mobs
    // with `hp`, bosses with `bossHp`; each row with its kind's prefab, dis, T_state and A_state (MobKinds).
    public static void WaveSheets(int count = 3, float hp = 10, float bossHp = 100)
    {
        Game.waveDate.Sheet1 = Enumerable.Range(0, 50).Select(i => new WaveData.Row { WaveCount = i % 5 == 4 ? 1 : count }).ToList();
        MobPrefab = Mob("mob");
        var kinds = MobKinds();
        var rows = StageMobs.SelectMany(s => s.Split(' ')).Select(k => kinds[k]).ToArray();
        Game.mobdata.Sheet1 = Enumerable.Range(0, 40).Select(i => new mobdata.Row
        {
            name = "mob" + i, hp = i % 4 == 3 ? bossHp : hp, attackcool = 1, attackdamage = 5, speed = 3, dis = rows[i].dis, scale = 1,
            T_state = rows[i].T, A_state = rows[i].A,
        }).ToList();
        Game.mobs = Enumerable.Range(0, 40).Select(i => new mobstate { prefab = rows[i].prefab ?? BossPrefab(i / 4) }).ToList();
    }

    // Four mobs a stage (stage s, mob k: mobs[4s + k]): three to pick from, then the boss (mobs[4 * stage + 3]). The kinds
    // come where their names put them (one_ stage 0, three_ 2, four_ 3, six 5, seven 6, nine 8, ten 9).
    static readonly string[] StageMobs =
    {
        "one_mob1 one_mob2 ranged boss", "mob ranged mob boss", "three_mob1 ranged three_mob3 boss", "four_mob1 hunter ranged boss",
        "mob hunter ranged boss", "mob six ranged boss", "seven hunter ranged boss", "mob hunter ranged boss",
        "mob nine ranged boss", "Ten_mobone tenmob_three tenmob boss",
    };

    // The mob kinds, each prefab built once with the parts its script reads and spawns, and the dis, T_state and A_state
    // of its rows: the plain melee mob, ranged ones (dis > 1), hunters of units, and each stage's own.
    static Dictionary<string, (GameObject prefab, float dis, string T, string A)> MobKinds()
    {
        one_mob1 club = Mob<one_mob1>("one_mob1");   // its sign, then its strike
        club.attack_pre = club.attackpre;
        club.sign = Obj("sign", club.transform, false);
        monster three1 = Mob<monster>("three_mob1");   // its child 2 goes off when a stop sends it to the castle
        three1.three_mob1 = true;
        Obj("hunt", three1.transform);
        three_mob3 lunge = Ranged<three_mob3>("three_mob3");   // its longsign, then a lunge
        lunge.Dash = Obj("Dash", lunge.transform, false);
        // four_mob1 drops ice that breaks into a hit of its damage (des' four_mob); nine's ice hits by itself.
        four_mob1 ice = Mob<four_mob1>("four_mob1"), nine = Mob<four_mob1>("nine_mob");
        ice.ice = Timed(Engine.NewPrefab("ice"), 3, BossHit(Timed(Engine.NewPrefab("icehit"), 0.1f), 2));
        ice.ice.GetComponent<des>().four_mob = true;
        nine.nine = true;
        nine.ice = BossHit(Timed(Engine.NewPrefab("nineice"), 3), 2);
        Ten_mobone ten = Mob<Ten_mobone>("Ten_mobone");   // at half hp, twice as fast
        ten.buffs = new Xstate { buffname = "rage", bufftimeMax = float.PositiveInfinity, state = new state { speed = 2 } };
        monster tenthree = Ranged<monster>("tenmob_three");
        tenthree.tenmob_three = true;
        // Mobs whose end bursts into shots of their attack (des' seven_mob, tenmob); the bomber's sign shows as it dies.
        monster seven = Mob<monster>("seven_mob"), tenmob = Mob<monster>("tenmob");
        seven.thisseven = true;
        seven.Sign = Obj("Sign", seven.transform, false);
        foreach (monster m in new[] { seven, tenmob }) m.gameObject.AddComponent<des>().despre = MobShot(m.name + "Shot");
        seven.GetComponent<des>().seven_mob = tenmob.GetComponent<des>().tenmob = true;
        return new Dictionary<string, (GameObject, float, string, string)>
        {
            ["mob"] = (MobPrefab, 1, "문", "플레이어"), ["ranged"] = (Ranged<monster>("ranged").gameObject, 6, "문", "플레이어"),
            ["hunter"] = (MobPrefab, 1, "유닛", "유닛"), ["one_mob1"] = (club.gameObject, 1, "문", "플레이어"),
            ["one_mob2"] = (Aura("one_mob2", false), 1, "문", "플레이어"), ["six"] = (Aura("six_mob", true), 1, "문", "플레이어"),
            ["three_mob1"] = (three1.gameObject, 1, "문", "유닛"), ["three_mob3"] = (lunge.gameObject, 4, "플레이어", "플레이어"),
            ["four_mob1"] = (ice.gameObject, 1, "문", "플레이어"), ["nine"] = (nine.gameObject, 1, "문", "플레이어"),
            ["seven"] = (seven.gameObject, 1, "문", "플레이어"), ["Ten_mobone"] = (ten.gameObject, 1, "문", "플레이어"),
            ["tenmob_three"] = (tenthree.gameObject, 6, "문", "플레이어"), ["tenmob"] = (tenmob.gameObject, 1, "문", "플레이어"),
            ["boss"] = (null, 1, "플레이어", "플레이어"),
        };
    }

    // A mob's shot: a body and Attack_Player on a trigger, ending after 5 s.
    static GameObject MobShot(string name) => Timed(Shot<Attack_Player>(name, true, 2), 5);

    // A ranged mob: its attack a shot, aimed with a Longsign (two marks).
    static T Ranged<T>(string name) where T : monster
    {
        T m = Mob<T>(name);
        m.attackpre = MobShot(name + "Shot");
        GameObject sign = Obj("Longsign", m.transform, false);
        for (int i = 0; i < 2; i++) Obj("mark" + i, sign.transform).AddComponent<MeshRenderer>().sharedMaterial = new Material();
        return m;
    }

    // A mob carrying an aura (one_mob2_skill, its own still body) that buffs the mobs in it, or (thissix) shields them.
    static GameObject Aura(string name, bool six)
    {
        GameObject mob = Mob(name), aura = Obj("aura", mob.transform);
        aura.AddComponent<Rigidbody>().isKinematic = true;
        Hitbox(aura, Vector3.zero, Vector3.one * 6);
        one_mob2_skill s = aura.AddComponent<one_mob2_skill>();
        s.thissix = six;
        s.xstate = new Xstate { buffname = "aura", bufftimeMax = 0.5f, state = new state { attackdamage = 1.5f } };
        return mob;
    }

    public static void Waves()
    {
        WaveSheets();
        Game.spawnpos = Obj("spawnpos", Obj("Spawn").transform, true).transform;
        Game.spawnpos.position = new Vector3(30, 0, 30);
        for (int i = 0; i < 5; i++) Obj("point" + i, Game.spawnpos).transform.position = new Vector3(26 + i * 2, 0, 26 + i * 2);

        // Each stage's door stands behind the spawn points, in a holder of its map (stage 9 puts its door back there).
        Game.doors = Enumerable.Range(0, 10).Select(i =>
        {
            var gate = Obj("gate" + i, Game.Maps[i].transform);
            gate.transform.position = new Vector3(36, 0, 36);
            var d = Obj("door" + i, gate.transform);
            d.AddComponent<Animator>();
            Children(d, 2);
            return d;
        }).ToList();
        Game.door = Game.doors[StartManager.Instance.stage].GetComponent<Animator>();
        // Each stage's cutscenes: the intro, the boss's entry and its death, each ending in what its timeline signals.
        Game.cut = Enumerable.Range(0, 10).Select(i => Cut("cut" + i, Game.WaveStart)).ToList();
        Game.bosscut = Enumerable.Range(0, 10).Select(i => Cut("bosscut" + i, Game.chagebgm, Game.WaveStart)).ToList();
        Game.bossdeathcut = Enumerable.Range(0, 10).Select(i => Cut("bossdeathcut" + i, Game.bossCutdeathEnd)).ToList();
        Game.bossBgm = Enumerable.Range(0, 10).Select(i => new AudioClip()).ToArray();
        Game.vcam.gameObject.AddComponent<CinemachineBrain>().enabled = false;
        Game.cutvolum.AddComponent<UnityEngine.Rendering.PostProcessing.PostProcessVolume>();

        // The camera pan's points (cameraGoGo) are the map's, not the camera's: the rig ends framing the stage's door as
        // it frames the hero, coming 10 nearer.
        Vector3 view = Game.door.transform.position + new Vector3(0, 45.5f, -45);
        Cam.startpos.SetParent(Root, false);
        Cam.endpos.SetParent(Root, false);
        Cam.startpos.position = view - new Vector3(0, 0, 10);
        Cam.endpos.position = view;

        Add<SteamAchievements>("SteamAchievements");
        Sound = Add<SoundManager>("SoundManager");
        Sound.bgmSource = Sound.gameObject.AddComponent<AudioSource>();

        // The boss bar: a back bar, then the front bar.
        var bossbar = Obj("BossHP", Game.ingameui.transform, false);
        Obj("back", bossbar.transform).AddComponent<Image>();
        Game.HPbar_Boss = Obj("bar", bossbar.transform).AddComponent<Image>();

        WaveMarks(Game.stagecheckui);   // the HUD's

        // Next wave (the shop's and the risk panel's), risk cards and skip buttons, as the inspector joins them.
        Game.Nextwavebtn = Btn("Nextwavebtn", Store.transform, Game.wavecheck).gameObject;
        // A stage's first wave goes through the curse panel (Riskbtn opens it): its three cards and its Next wave.
        Game.Riskbtn.transform.SetParent(Store.transform, false);
        Game.Riskbtn.AddComponent<Button>().onClick.AddListener(() => Game.ActivateObject(Game.riskui));
        Store.Riskuis[0].transform.parent.parent.SetParent(Game.riskui.transform, false);
        Game.NextWavebtn.transform.SetParent(Game.riskui.transform, false);
        Game.NextWavebtn.onClick.AddListener(() => Game.DeactivateObject(Game.riskui));
        Game.NextWavebtn.gameObject.AddComponent<AnyKeyThisSelect>();
        Game.NextWavebtn.onClick.AddListener(Game.wavecheck);
        // The first boss's help (time stopped) closes on its OK; the run's end screens: again, or back to the title.
        Btn("OK", Game.Tuto_boss.transform, () => Game.DeactivateObjectTimeScaleOne(Game.Tuto_boss));
        Btn("Retry", Game.GameoverUI.transform, Game.Retry);
        foreach (GameObject end in new[] { Game.GameoverUI, Game.GameoverUI_event, Game.ClearUI, Game.bossrushclearui, Game.bossrushclearui_event })
            Btn("Main", end.transform, Game.MainGo);
        var skip = Obj("skipbtn", Root, false).AddComponent<Button>();
        skip.onClick.AddListener(Game.skipcut);
        Game.skipbtn = Esc.skipbtn = skip.gameObject;
    }

    // A cutscene, off until played: a director of a few seconds whose end signal calls `end`.
    static GameObject Cut(string name, params UnityAction[] end)
    {
        GameObject cut = Obj(name, null, false);
        cut.AddComponent<PlayableDirector>().duration = 3;
        SignalReceiver signal = cut.AddComponent<SignalReceiver>();
        foreach (UnityAction call in end) signal.signal.AddListener(call);
        return cut;
    }

    // A boss prefab (IngameScene.Mob) with its sign and range ring; the stage boss's script (T) drives its skills.
    public static T BossMob<T>(string name) where T : Boss
    {
        T b = Mob<T>(name);
        b.Name = name;
        b.ach_name = name + "_ach";
        new GameObject("Sign").transform.SetParent(b.transform, false);
        var dis = new GameObject("dis");
        dis.transform.SetParent(b.transform, false);
        dis.AddComponent<ParticleSystem>();
        return b;
    }

    // A stage's boss prefab: its stage boss with the combo sizes its OnEnable fills, the combos ready after 2, 4 and 6 s;
    // a plain boss (no skills) on the stages without one. The last stage's boss wins the game.
    public static GameObject BossPrefab(int stage)
    {
        Boss b = stage switch
        {
            1 => StageBoss<Two_Boss>(new[] { 2, 2, 2 }),
            2 => StageBoss<Three_Boss>(new[] { 4, 2, 6 }, fx: "skillthreepre", rain: "skillonepre"),
            3 => StageBoss<Four_Boss>(new[] { 2, 5, 3 }, on: "skillfourpre", first: "skillthreepre"),
            4 => StageBoss<Five_Boss>(new[] { 2, 2, 1 }, on: "skillonepre skillthreepre skillfourpre", first: "skilltwopre"),
            7 => StageBoss<eight_Boss>(new[] { 3, 2, 3 }, on: "skillonepre skillthreepre skillfourpre"),
            9 => StageBoss<Ten_Boss>(new[] { 3, 2, 3 }, on: "skilltwopre_slash skilltwopre_slash_two", rain: "skilltwopre skilltwopre_two"),
            _ => BossMob<Boss>("boss"),
        };
        for (int i = 0; i < b.bosscombos?.Length; i++) b.bosscombos[i].cooltime_Max = 2 * i + 2;
        b.lastboss = stage == 9;
        return b.gameObject;
    }

    // A stage boss's prefab: four skills whose events call its skill methods (as the inspector joins them), combos of
    // the given sizes (all ready, in range), and its object links: parts on the boss it turns on, an effect (Dash, `fx`)
    // or a hitbox (`on`), and prefabs of the shots it launches, each hitting with its own trigger, its first child's
    // (P_patton, `first`) or the drops it rains (Three_Boss_one, `rain`).
    public static T StageBoss<T>(int[] combos, string fx = "", string on = "", string first = "", string rain = "") where T : Boss
    {
        T b = BossMob<T>(typeof(T).Name);
        b.transform.GetChild(0).gameObject.AddComponent<AudioSource>();
        string[] skills = { "skillone", "skilltwo", "skillthree", "skillfour" };
        b.bossskills = skills.Select((s, i) =>
        {
            var k = new Bossskill { name = "skill" + i, fowardelay = 0.05f, backdelay = 0.05f, SKillevent = new UnityEvent() };
            k.SKillevent.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), b, typeof(T).GetMethod(s)));
            return k;
        }).ToArray();
        b.bosscombos = combos.Select(n => new bossCombo { bossskills = Enumerable.Range(0, n).Select(_ => new Bossskill()).ToList(), dis = 100 }).ToArray();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (f.FieldType == typeof(Animator)) f.SetValue(b, Obj("model2", b.transform, false).AddComponent<Animator>());
            if (f.FieldType != typeof(GameObject)) continue;
            bool Is(string names) => names.Split(' ').Contains(f.Name);
            GameObject p;
            if (f.Name == "Dash" || Is(fx)) p = Obj(f.Name, b.transform, false);
            else if (Is(on))
            {
                // A hitbox on its own still body: the boss's attack, not part of the boss a strike hits.
                p = BossHit(Obj(f.Name, b.transform, false), 3);
                p.AddComponent<Rigidbody>().isKinematic = true;
            }
            else
            {
                // A shot: a body that ends after 5 s (past Ten_Boss's 4 s black hole), particles on its first child and
                // under it; a drop, 2 up, reaches down to the ground.
                p = Timed(Engine.NewPrefab(f.Name), 5);
                p.AddComponent<Rigidbody>();
                p.AddComponent<Player_Addfoce_Homing>();
                GameObject c = Obj("c", p.transform);
                c.AddComponent<ParticleSystem>();
                Obj("cc", c.transform).AddComponent<ParticleSystem>();
                if (Is(rain)) p.AddComponent<Three_Boss_one>().skillonepre = BossHit(Timed(Engine.NewPrefab("drop"), 0.1f), 5);
                else BossHit(f.Name == "P_patton" || Is(first) ? c : p, 2);
                // Four_Boss's drop grows, then bursts into eight shots of its damage; Ten_Boss's throw breaks into shards.
                if (b is Four_Boss && f.Name == "skillonepre") p.AddComponent<Four_Boss_skillone>().skillpre = BossShot("shot");
                if (b is Ten_Boss && f.Name.StartsWith("skillfourpre"))
                {
                    var shards = p.AddComponent<Ten_Boss_skill_4>();
                    shards.ten_boss_skill_4des = BossShot("shard");
                    shards.thistwopage = f.Name == "skillfourpre_two";
                }
            }
            f.SetValue(b, p);
        }
        return b;
    }

    // A shot a boss's part spawns: a body and Attack_Player (the sheet's attack) on a trigger, ending after 5 s.
    static GameObject BossShot(string name)
    {
        GameObject shot = MobShot(name);
        shot.GetComponent<Attack_Player>().damage = 5;
        return shot;
    }

    // A boss's hit: Attack_Player on a trigger of `size`.
    static GameObject BossHit(GameObject go, float size)
    {
        go.AddComponent<Attack_Player>();
        Hitbox(go, Vector3.zero, Vector3.one * size);
        return go;
    }
}
