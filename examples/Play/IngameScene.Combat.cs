using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// The combat parts of the in-game scene: the hero's swing hitboxes, the synergy cooldown panels, the prefabs of mobs
// (a ragdoll limb), units and shots.
public static partial class IngameScene
{
    // The hero's swing hitboxes, Solar's sun (a trigger that burns what stays in it once a second), the skills' prefabs
    // and the synergy cooldown panels.
    public static void Combat()
    {
        foreach (ParticleSystem eff in new[] { Hero.lunaoneAtkeff, Hero.solaroneAtkeff }) SwingOne(eff);
        foreach (ParticleSystem eff in new[] { Hero.lunatwoAtkeff, Hero.solartwoAtkeff }) SwingTwo(eff);
        attack_enemy sun = Hero.Solar_Qskillpre.AddComponent<attack_enemy>();
        sun.staydamage = true;
        sun.knockback = false;
        Hitbox(Hero.Solar_Qskillpre, Vector3.zero, new Vector3(6, 2, 6));
        // Luna's Q (an area that bursts) and right-click throw (it comes back to her); Solar's sun strikes.
        Hero.Luna_Qskillpre = Timed(Shot<des>("LunaQ", false, 8), 0.1f, Blast("LunaQBurst", 8));
        Hero.Luna_Mouseskillpre = Shot<lunaskill>("LunaM");
        Hero.Luna_Mouseskillpre.AddComponent<attack_enemy>();
        Hero.Solar_Qskillpre_real = Blast("SolarQ");
        Hero.Solar_Mskillpre_real = Blast("SolarM");
        SynergyPanels();
    }

    // Swings one and two: the effect's second child is the hitbox turned on for the swing.
    static void SwingOne(ParticleSystem eff)
    {
        eff.gameObject.AddComponent<Animator>();
        eff.gameObject.AddComponent<AudioSource>();
        Obj("trail", eff.transform);
        GameObject box = Obj("box", Obj("hit", eff.transform, false).transform);
        box.tag = "Player_Attack";
        box.AddComponent<Damage>();
        Hitbox(box, new Vector3(0, 0, 1.5f), new Vector3(3, 2, 2));
    }

    // Swings three and four: the effect's own collider, on for the follow-through.
    static void SwingTwo(ParticleSystem eff)
    {
        eff.tag = "Player_Attack";
        eff.gameObject.AddComponent<Damage>();
        eff.gameObject.AddComponent<AudioSource>();
        Hitbox(eff.gameObject, new Vector3(0, 0, 1.5f), new Vector3(4, 2, 3)).enabled = false;
    }

    public static BoxCollider Hitbox(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.isTrigger = true;
        c.center = center;
        c.size = size;
        return c;
    }

    // Each synergy's cooldown panel (GameManager.Update): child 0 holds the ready mark (child 0 > 0), child 1 the fill.
    static void SynergyPanels()
    {
        foreach (string n in new[] { "Curse", "Merchant", "Pulverizer", "Maintenance", "Warrior", "Speed", "Transcendence", "Netherworld",
                     "Dungeon", "Fantasy", "Otherworld", "Performance", "Trap", "Wilderness", "Knight", "AnomalousPhenomenon" })
        {
            var ui = (GameObject)typeof(GameManager).GetField(n + "_S_ui").GetValue(Game);
            GameObject panel = Obj("panel", ui.transform);
            Children(Obj("ready", panel.transform), 1, false);
            Obj("fill", panel.transform).AddComponent<Image>();
        }
    }

    // A monster prefab as the mob sheet's prefabs are built: tag Mob, a body, its model first (an Animator, a ragdoll
    // limb) and its melee hitbox (off between attacks). Any monster script (T) may drive it.
    public static GameObject Mob(string name = "mob") => Mob<monster>(name).gameObject;

    public static T Mob<T>(string name) where T : monster
    {
        GameObject go = Engine.NewPrefab(name);
        go.tag = "Mob";
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<AudioSource>();
        GameObject model = new GameObject("model");
        model.transform.SetParent(go.transform, false);
        model.AddComponent<Animator>();
        GameObject limb = new GameObject("Bip001 Spine");
        limb.transform.SetParent(model.transform, false);
        limb.AddComponent<Rigidbody>();
        limb.AddComponent<BoxCollider>();
        GameObject hitbox = new GameObject("attack");
        hitbox.SetActive(false);
        hitbox.transform.SetParent(go.transform, false);
        Hitbox(hitbox, new Vector3(0, 0, 1), new Vector3(1, 1, 2));
        hitbox.AddComponent<Attack_Player>();
        T m = go.AddComponent<T>();
        m.attackpre = hitbox;
        return m;
    }

    // A unit prefab: a body on the ground (tag Unit, a resting body and a trigger), its model with an Animator first.
    public static T UnitPre<T>(string name) where T : Unit
    {
        GameObject go = Engine.NewPrefab(name);
        go.tag = "Unit";
        new GameObject("model").transform.SetParent(go.transform, false);
        go.transform.GetChild(0).gameObject.AddComponent<Animator>();
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<SphereCollider>().isTrigger = true;
        T unit = go.AddComponent<T>();
        unit.Name = name;
        return unit;
    }

    // An effect that ends after `time` (des) and then, if given, leaves `then` (e.g. an explosion) with its damage.
    public static GameObject Timed(GameObject go, float time, GameObject then = null)
    {
        des d = go.GetComponent<des>() ?? go.AddComponent<des>();
        d.startdes = true;
        d.destime = time;
        d.despre = then;
        return go;
    }

    // A blast prefab: a still attack_enemy trigger of `size` that ends after `time`.
    public static GameObject Blast(string name, float size = 4, float time = 0.1f) => Timed(Shot<attack_enemy>(name, false, size), time);

    // A one-shot prefab (projectile, zone or effect) with a trigger and, when it flies, a body.
    public static GameObject Shot<T>(string name, bool body = true, float size = 1) where T : Component
    {
        GameObject go = Engine.NewPrefab(name);
        if (body) go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<BoxCollider>().size = Vector3.one * size;
        go.AddComponent<T>();
        return go;
    }
}
