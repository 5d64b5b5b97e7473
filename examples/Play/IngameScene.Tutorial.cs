using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The tutorial's part of the in-game scene: its 17 steps (level[]) with the targets each step shows, and the buttons
// it drives, as the inspector joins them. Steps: 0 walk to a sphere, 1 knock shots into three cannons, 2 dash at a
// target, 3 skills, 4 a dummy's shot, 5 castle, 6 place a unit, 7 board, 8 synergies, 9 items, 10 fusion, 11 unit
// shop, 12 reroll, 13 item shop, 14 curses, 15 waves, 16 the end.
public static partial class IngameScene
{
    // The steps that hold the hero in place (all but walking, dashing, dodging and the end, which lets him go).
    public static readonly int[] HeldSteps = { 1, 3, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };
    public static GameObject TuSphere, TuDash, TuDummy, TuShot;
    public static TutorialShpere[] TuCannons;
    public static Transform TuCannonPoint, TuDummyPoint;
    // The fusion help's three pages and the board tab that shows the board hint.
    public static Button[] TuFusionPages;
    public static Button TuBoardTab;

    // The steps and the buttons they drive; they run while PlayerPrefs "Tutorial" is 0 (a first game).
    public static void TutorialSteps()
    {
        TutorialManager t = Tutorial;

        // Each step hides the one before it (unless that one's target destroyed it).
        t.level = new Level[17];
        for (int i = 0; i < 17; i++)
            t.level[i] = new Level
            {
                pre = Obj("Step" + i, Root, false),
                Name = "tu_name" + i,
                Ex = "tu_ex" + i,
                stop = HeldSteps.Contains(i),
                btn = i >= 5 && i != 6 && i != 10,
                offobj = i == 0 || i == 2 || i == 3 ? new GameObject[0] : new[] { t.level[i - 1].pre },
                onobj = new GameObject[0],
            };

        // 0: a sphere ahead of the hero.
        TuSphere = Obj("Sphere", t.level[0].pre.transform);
        TuSphere.transform.position = new Vector3(0, 0, 6);
        TuSphere.AddComponent<SphereCollider>().isTrigger = true;
        TuSphere.AddComponent<TutorialShpere>();

        // 1: a tutorial Peyote behind the hero (fixed 1 s attacks; no mana to fill, so each is its skill, aimed at the
        // hero: bounce shots, unit shots tagged as the hero's attacks, gone before they reach the cannons unless knocked)
        // and three cannons, the hero placed before them.
        GameObject unitStep = t.level[1].pre;
        unitStep.transform.position = new Vector3(0, 0, 14);
        Obj("model", unitStep.transform).AddComponent<Animator>();
        Peyote u = unitStep.AddComponent<Peyote>();
        u.thistucan = true;
        u.skilltarget_Player = true;
        u.Fainting_Star = Obj("star", unitStep.transform, false);
        u.skillpre = Timed(Shot<bounceObj>("TuBounceShot"), 1f);
        u.skillpre.tag = "Player_Attack";
        u.skillpre.AddComponent<attack_enemy>();
        TuCannons = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject c = Obj("Cannon" + i, unitStep.transform);
            c.transform.position = new Vector3(i * 10 - 10, 0, 30);
            Hitbox(c, Vector3.up, new Vector3(2, 2, 2));
            var s = c.AddComponent<TutorialShpere>();
            s.thiscannon = true;
            return s;
        }).ToArray();
        TuCannonPoint = t.level[1].telport = Obj("CannonPoint").transform;
        TuCannonPoint.position = new Vector3(0, 0, 20);

        // 2: a target to dash at, back toward the start.
        TuDash = Obj("DashTarget", t.level[2].pre.transform);
        TuDash.transform.position = new Vector3(0, 0, 12);
        TuDash.AddComponent<TutorialAttackpre>();

        // 3: Q and right click.
        Obj("Skills", t.level[3].pre.transform).AddComponent<tutorialSkill>();

        // 4: a dummy that fires one sphere at the hero, the hero placed before it; the step ends when it reaches him.
        TuShot = Engine.NewPrefab("TuShot");
        TuShot.AddComponent<Rigidbody>();
        TuShot.AddComponent<SphereCollider>().isTrigger = true;
        TuShot.AddComponent<TutorialShpere>();
        TuDummy = Obj("Dummy", t.level[4].pre.transform);
        TuDummy.transform.position = new Vector3(3, 0, 0);
        TuDummy.AddComponent<Tutorialmob>().attackpre = TuShot;
        TuDummyPoint = t.level[4].telport = Obj("DummyPoint").transform;

        // 6: the board opens with the unit dealt; 11: the board closes and the shop opens.
        t.level[6].onobj = new[] { Game.inven };
        t.level[11].onobj = new[] { Store.gameObject };
        t.invento = Game.inven;

        // The next button (selected for pads) moves on at once; the go button is the shop's first-wave button, which
        // opens the curse cards.
        t.btn.AddComponent<AnyKeyThisSelect>();
        t.btn.AddComponent<Button>().onClick.AddListener(t.btnnextlevel);
        Object.Destroy(t.Game_Go.gameObject);   // the shop's go button instead of a placeholder
        t.Game_Go = Game.Riskbtn.GetComponent<Button>();
        // The board's item tab and the shop's item tab.
        t.itembtn.onClick.AddListener(Board.Selectui_itemUI);
        t.itembtn_store.onClick.AddListener(() => Game.ActivateObject(Store.itemUI));
        TuBoardTab = Obj("BoardTab", Board.transform).AddComponent<Button>();
        TuBoardTab.onClick.AddListener(Board.Selectui_UnitUI);
        TuBoardTab.onClick.AddListener(t.unitboradTu);
        TuFusionPages = Enumerable.Range(0, 3).Select(i =>
        {
            Button b = Obj("FusionPage" + i, Board.fusion.transform).AddComponent<Button>();
            b.onClick.AddListener(() => t.tufusion(i));
            return b;
        }).ToArray();
    }
}
