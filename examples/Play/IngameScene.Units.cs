/*
 * Builds a unit prefab for each row of the unit manager's table, stores it on that row, and then
 * builds the knight prefab that the game manager keeps. The row's index picks one of fourteen unit
 * kinds. UnitKind fills each kind's script with the prefabs it spawns, using the shared builders
 * Swing, Hits, Homer and Pickup. UnitKinds reads Units.Unitystate, so the table must be filled
 * before it runs.
 */
using UnityEngine;

// The unit prefabs of the in-game scene: one a row of the unit table (named as its row), each one of the game's unit
// kinds in turn, with the parts that its attack, skill and passive spawn and read; and the knight a stunned knight
// throws.
public static partial class IngameScene
{
    public static void UnitKinds()
    {
        // The kind is the index modulo 14. In the thirty-row table, row 10 gives slayer, row 11
        // storeman, row 16 MerryGold and row 17 Peyote. Rows 13 and 27 give 13, which no case
        // matches, so they fall to the default twojin.
        for (int i = 0; i < Units.Unitystate.Count; i++)
        {
            Unit unit = UnitKind(i % 14, Units.Unitystate[i].name);
            // This is set after UnitKind returns, so every kind ends up with an attack cooldown of
            // 1.
            unit.Default_state.attackcool = 1;
            Units.Unitystate[i].prefab_unit = unit.gameObject;
        }
        // This runs once, after the loop, so Knight_P is set even when the table is empty.
        Game.Knight_P = Timed(Shot<attack_enemy>("Knight", true, 2), 2);
    }

    static Unit UnitKind(int kind, string name)
    {
        switch (kind)
        {
            case 0:
                Boom boom = UnitPre<Boom>(name);
                boom.attackpre = Homer(name + "Shot", Blast(name + "ShotBlast", 1));
                // All three skill fields point at one object, so the despre set on the next line
                // serves every one of them.
                boom.skillpre = boom.skillpretwo = boom.skillpre_three = Shot<des>(name + "Bomb", false);
                boom.skillpre.GetComponent<des>().despre = Blast(name + "BombBlast");
                return boom;
            case 1:
                Conqueror conqueror = UnitPre<Conqueror>(name);
                conqueror.attackpre = Swing<attack_enemy>(conqueror);
                conqueror.skillpre = Blast(name + "Stomp", 1, 0.2f);
                return conqueror;
            case 2:
                MerryGold merry = UnitPre<MerryGold>(name);
                merry.attackpre = Homer(name + "Note");
                merry.skillpre = Homer(name + "BigNote");
                merry.skillpre_three = Timed(Engine.NewPrefab(name + "Notes"), 0.2f);
                // The hitbox is a child of the Notes prefab and has the same shape as Swing's:
                // centred 2.5 ahead and 5 deep, so it spans 0 to 5 in front.
                Hitbox(Obj("hit", merry.skillpre_three.transform), new Vector3(0, 0, 2.5f), new Vector3(2, 2, 5)).gameObject.AddComponent<attack_enemy>();
                return merry;
            case 3:
                Peyote peyote = UnitPre<Peyote>(name);
                peyote.attackpre = Homer(name + "Seed");
                peyote.skillpre = Timed(Shot<attack_enemy>(name + "Thorn", true, 1.2f), 3);
                peyote.skillpre.AddComponent<bounceObj>();
                peyote.skilltarget_Player = true;
                return peyote;
            case 4:
                Potty potty = UnitPre<Potty>(name);
                potty.attackpre = Swing<attack_enemy>(potty);
                potty.skillpre = Blast(name + "Slam", 6);
                return potty;
            case 5:
                ShadowDragon shadow = UnitPre<ShadowDragon>(name);
                shadow.attackpre = Homer(name + "Shot");
                shadow.skillpre = Blast(name + "Shade", 1, 0.2f);
                return shadow;
            case 6:
                SkullDragon skull = UnitPre<SkullDragon>(name);
                skull.attackpre = Homer(name + "Skull");
                return skull;
            case 7:
                TestSubject subject = UnitPre<TestSubject>(name);
                subject.skillobj = Swing<attack_enemy>(subject);
                return subject;
            case 8:
                hal viking = UnitPre<hal>(name);
                viking.attackpre = Swing<attack_enemy>(viking);
                GameObject hammer = Blast(name + "Hammer", 1, 0.2f);
                // These replace the Blast's box so that it lies ahead: centre z 4 with depth 4
                // spans z 2 to 6.
                hammer.GetComponent<BoxCollider>().center = new Vector3(0, 0, 4);
                hammer.GetComponent<BoxCollider>().size = new Vector3(2, 2, 4);
                viking.passivepre = Pickup(name + "Axe", hammer, false);
                return viking;
            case 9:
                rider rider = UnitPre<rider>(name);
                // With isKinematic false, physics moves the rider's Rigidbody.
                rider.GetComponent<Rigidbody>().isKinematic = false;
                rider.rusheff = Obj("rusheff", rider.transform, false);
                // Through Hits, the first part gets two side-by-side hitboxes and the second gets
                // three.
                rider.skillpre = Hits(Obj("skillpre", rider.transform, false), 2);
                rider.skillpre.AddComponent<Animator>();
                rider.skillpre_two = Hits(Obj("skillpre_two", rider.transform, false), 3);
                rider.skillpre_three = Hits(Timed(Engine.NewPrefab(name + "Charge"), 1), 2);
                return rider;
            case 10:
                slayer slayer = UnitPre<slayer>(name);
                slayer.attackpre = Swing<attack_enemy>(slayer);
                slayer.passivepre = Pickup(name + "Blade", Timed(Shot<attack_enemy>(name + "Cut"), 1), true);
                return slayer;
            case 11:
                storeman shopkeeper = UnitPre<storeman>(name);
                shopkeeper.attackpre = Homer(name + "Coin");
                shopkeeper.goldpre = Shot<Gold>(name + "Gold", false);
                // The gold shot's collider starts disabled on the prefab.
                shopkeeper.goldpre.GetComponent<Collider>().enabled = false;
                (shopkeeper.goldpre.GetComponent<Gold>().Gold_P, shopkeeper.goldpre.GetComponent<Gold>().speed) = (5, 10);
                return shopkeeper;
            case 12:
                trap_S trap = UnitPre<trap_S>(name);
                trap.gameObject.AddComponent<Animator>();
                trap.gameObject.AddComponent<attack_enemy>();
                trap.GetComponent<Collider>().enabled = false;   // armed 2 s after it is placed
                trap.synergy_P = Hits(Obj("curse", trap.transform, false), 1);
                trap.skillpre = Blast(name + "Thorns", 2);
                trap.skillpre.AddComponent<Animator>();
                return trap;
            default:
                twojin twojin = UnitPre<twojin>(name);
                // Its aura and waves poison what they touch.
                GameObject poison = Engine.NewPrefab(name + "Poison");
                twojin.attackpre = Swing<twojinawl>(twojin);
                twojin.attackpre.GetComponent<twojinawl>().hiteff = poison;
                twojin.synergy_P = Hits(Obj("curse", twojin.transform, false), 1);
                // This one wave prefab is also the pre of all four split pieces below, so changes
                // to it reach both uses.
                GameObject wave = Timed(Shot<twojinawl>(name + "Wave"), 3);
                wave.GetComponent<twojinawl>().hiteff = poison;
                wave.AddComponent<bounceObj>();
                twojin.skillpre = wave;
                // The split at the hero: when it ends (its des turns it off) its four pieces fall free at his feet,
                // each a wave when he swings at it.
                twojin.skilltwo = Engine.NewPrefab(name + "Split");
                twojin.skilltwo.AddComponent<twojinawl>();
                twojinskilltwo split = twojin.skilltwo.AddComponent<twojinskilltwo>();
                split.pres = new Twojinskilltwo_1[4];
                // Each of the four pieces gets a 1.5 box with its collider disabled and sits 1
                // below the Split's origin.
                for (int i = 0; i < 4; i++)
                {
                    split.pres[i] = Hitbox(Obj("piece" + i, twojin.skilltwo.transform), Vector3.zero, Vector3.one * 1.5f).gameObject.AddComponent<Twojinskilltwo_1>();
                    split.pres[i].GetComponent<Collider>().enabled = false;
                    split.pres[i].transform.localPosition = new Vector3(0, -1, 0);
                    split.pres[i].pre = wave;
                }
                des end = twojin.skilltwo.AddComponent<des>();
                (end.startoff, end.offtime) = (true, 1);
                // The listener is added to the des that was just created, so split.twojin runs
                // when that des fires ondis.
                end.ondis.AddListener(split.twojin);
                return twojin;
        }
    }

    // A unit's swing: a hitbox (T) ahead of it over its reach, off until its attack, off again after 0.2 s.
    static GameObject Swing<T>(Unit owner) where T : Component
    {
        // The swing is created inactive, and its des is also set with startoff.
        GameObject go = Obj("swing", owner.transform, false);
        Hitbox(go, new Vector3(0, 0, 2.5f), new Vector3(2, 2, 5));
        go.AddComponent<T>();
        // This check lets T be a script that adds no attack_enemy; in that case there is no
        // knockback flag to clear.
        if (go.GetComponent<attack_enemy>() != null) go.GetComponent<attack_enemy>().knockback = false;
        des d = go.AddComponent<des>();
        (d.startoff, d.offtime) = (true, 0.2f);
        return go;
    }

    // `n` hitboxes (attack_enemy) under a part, around it.
    static GameObject Hits(GameObject part, int n)
    {
        // Offsets are x = i - (n - 1) / 2, which centres the row on the part. For n = 2 that gives
        // -0.5 and 0.5, and for n = 3 it gives -1, 0 and 1, each 1 ahead. Every box also has
        // knockback off.
        for (int i = 0; i < n; i++)
            Hitbox(Obj("hit" + i, part.transform), new Vector3(i - (n - 1) / 2f, 0, 1), new Vector3(2, 2, 3)).gameObject.AddComponent<attack_enemy>().knockback = false;
        return part;
    }

    // A shot that flies to its target (Homing); with a blast, the blast (attack_enemy) carries des' damage.
    static GameObject Homer(string name, GameObject blast = null)
    {
        GameObject go = Shot<Homing>(name);
        // A des is added only when a blast is passed, so a plain Homer carries no des.
        if (blast != null) go.AddComponent<des>().despre = blast;
        return go;
    }

    // A dungeon pickup (des): drawn to the hero within 7 m, it ends on touching him and leaves `then`; unpicked, it
    // fades after 10 s.
    static GameObject Pickup(string name, GameObject then, bool slayer)
    {
        // `then` goes to Timed along with the 10, and the des it reads comes from Shot<des>.
        GameObject go = Timed(Shot<des>(name, false), 10, then);
        des d = go.GetComponent<des>();
        // dungun and triDes are set on both kinds of pickup.
        d.dungun = d.triDes = true;
        // thishal and slayer are always opposite. The slayer's blade passes true and the hal
        // viking's axe passes false.
        d.thishal = !slayer;
        d.slayer = slayer;
        return go;
    }
}
