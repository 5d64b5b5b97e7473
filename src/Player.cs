/*
 * Controls the player hero: movement, dashing, a four-step melee combo, two cooldown skills per
 * character, incoming damage with shield, revive and death, and timed buffs that feed its stats.
 * Start picks the Luna or Sola setup from charmanager.Instance.charcount, folds start bonuses into
 * Default_state and calls Statesetting. Update then drives the skill managers, attacks, dashes,
 * buff timers and HP bars each frame, unless a cutscene, tutorial stop, building panel or camera
 * move blocks it. Statesetting rebuilds Now_state from Default_state plus the plusstates and
 * xstates lists, so every buff change is followed by a rebuild, which buff, Desbuff and
 * bufftimeManager do. Weapon methods spawn objects whose damage is set from Now_state.attackdamage
 * at spawn time.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DamageNumbersPro;
using MoreMountains.Feedbacks;

public class Player : MonoBehaviour
{
    /// <summary>
    /// The weapon prefabs are spawned by the matching weapon methods; weapon_2, 3, 4, 6, 7, 8, 9
    /// and 10 are triggered in this class by checking charmanager.Instance.myweapon against the
    /// weapon's number.
    /// </summary>
    public GameObject weapon_1_pre;
    public GameObject weapon_2_pre;
    public GameObject weapon_3_pre;
    public GameObject weapon_4_pre;
    public GameObject weapon_5_pre;
    public GameObject weapon_6_pre;
    public GameObject weapon_7_pre;
    public GameObject weapon_8_pre;
    public GameObject weapon_9_pre;
    public GameObject weapon_10_pre;
    /// <summary>
    /// Each holds one child per weapon index; Start activates the child whose index equals
    /// charmanager.Instance.myweapon.
    /// </summary>
    public GameObject solWeapons;
    public GameObject LunaWeapons;

    /// <summary>
    /// These EX objects are only ever switched on, in Start, for the chosen character.
    /// </summary>
    public GameObject LunaQskillui_EX;
    public GameObject LunaMskillui_EX;

    public GameObject SolarQskillui_EX;
    public GameObject SolarMskillui_EX;

    public DamageNumber healdn;

    public GameObject warrior_P;

    public GameObject Solar_Qskillpre_real;
    public GameObject Solar_Mskillpre_real;

    public Image HpGage_back;

    public TextMeshProUGUI hptext;

    /// <summary>
    /// stop blocks Move in Update while leaving rotation and attacks running; wallele makes every
    /// combo step call elewall on the wall building.
    /// </summary>
    public bool stop;
    public bool wallele;

    public Image Qskillui;
    public Image Mskillui;
    public Image Qskillui_icon;
    public Image Mskillui_icon;

    public GameObject Qskilleff;
    public GameObject Mskilleff;

    /// <summary>
    /// warrior_alter enables the low-HP check in Update, warrior_alter_three raises its threshold
    /// from 30% to 100% of max HP, and light_warrior_alter lets that check also open the ten-second
    /// global window that zeroes incoming damage.
    /// </summary>
    public bool warrior_alter;
    public bool light_warrior_alter;
    public bool warrior_alter_three;

    /// <summary>
    /// When set, this tower gets Tower.sliverha called on every skill cast; ice_alter adds 0.25
    /// mana to every unit in nowunits_Pre on each cast.
    /// </summary>
    public GameObject Tower_sliverha;
    public bool ice_alter;

    /// <summary>
    /// Start copies the chosen character's pair into attackeff and attackefftwo, which Statesetting
    /// scales and attack plays.
    /// </summary>
    public ParticleSystem lunaoneAtkeff;
    public ParticleSystem lunatwoAtkeff;

    public ParticleSystem solaroneAtkeff;
    public ParticleSystem solartwoAtkeff;

    /// <summary>
    /// Fraction of attackdamage that solaManager writes every frame to the persistent
    /// Solar_Qskillpre aura; attackdamage 40 gives 12.
    /// </summary>
    private float sunDamage = 0.3f;

    /// <summary>
    /// Cooldown timers count up from 0 by Time.deltaTime without limit; a skill is ready once its
    /// timer reaches its Max times (1 + GameManager.Instance.Time_C_Check).
    /// </summary>
    public float Luna_Qskill_cool;
    public float Luna_Qskill_coolMax;
    public float Luna_Mouseskill_cool;
    public float Luna_Mouseskill_coolMax;

    public GameObject Luna_Mouseskillpre;
    public GameObject Luna_Qskillpre;

    public Sprite lunaQskillicon;
    public Sprite lunaMskillicon;

    public float Solar_Qskill_cool;
    public float Solar_Qskill_coolMax;
    public float Solar_Mouseskill_cool;
    public float Solar_Mouseskill_coolMax;

    public GameObject Solar_Qskillpre;
    public Sprite SolarQskillicon;
    public Sprite SolarMskillicon;

    public Xstate sunbuff;

    /// <summary>
    /// Start assigns one of these to anim and hides the other one's GameObject.
    /// </summary>
    public Animator luna;
    public Animator sola;

    /// <summary>
    /// cheat multiplies Default_state in Start; No_Hit starts true and turns false on the first hit
    /// dealing more than 0; PM blocks starting basic attacks; speeding_item adds speed × 5 to
    /// attackdamage; Item_dungun adds 0.5% of gold to it.
    /// </summary>
    public bool cheat;
    public bool No_Hit;
    public bool synergy_item;
    public bool synerhy_Dashitem;
    public bool speeding_item;
    public bool PM;
    public bool SOJ;
    public bool Item_dungun;

    /// <summary>
    /// Waits in real time, so it keeps running while Time.timeScale is 0, and enables the player's
    /// AudioSource only when timeScale is exactly 1; any slowed or paused value mutes it. Update
    /// writes the same enabled flag every frame as well.
    /// </summary>
    public IEnumerator timeAudio()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(0.001f);

            if (Time.timeScale == 1)
            {
                GetComponent<AudioSource>().enabled = true;
            }
            else
            {
                GetComponent<AudioSource>().enabled = false;

            }
        }


    }

    /// <summary>
    /// Reused by Update for the low-HP altar buff; its fields are overwritten before each buff
    /// call.
    /// </summary>
    public Xstate waralter = new Xstate();

    /// <summary>
    /// Rebuilds Now_state in a fixed order: Deepcopy of Default_state, add every plusstate, add the
    /// gold bonus, multiply by the synergy damagerate, multiply by every xstate, then apply curse,
    /// afterlife and speed extras. Additive terms come before multipliers, so base attackdamage 20
    /// with a +10 plusstate and a 1.5 xstate gives (20 + 10) × 1.5 = 45. Call it after any change
    /// to Default_state, the buff lists, gold or synergies; it leaves the current hp value
    /// untouched.
    /// </summary>
    public void Statesetting()
    {
        Now_state = Default_state.Deepcopy();

        if(plusstates.Count > 0)
        {
            for (int i = 0; i < plusstates.Count; i++)
            {
                Now_state.hp += plusstates[i].state.hp;
                Now_state.attackcool += plusstates[i].state.attackcool;
                Now_state.attackdamage += plusstates[i].state.attackdamage;
                Now_state.criper += plusstates[i].state.criper;
                Now_state.cridamage += plusstates[i].state.cridamage;
                Now_state.speed += plusstates[i].state.speed;
                Now_state.mana += plusstates[i].state.mana;
                Now_state.dis += plusstates[i].state.dis;

                Now_state.dashcount_Max += plusstates[i].state.dashcount_Max;
                Now_state.attackscale += plusstates[i].state.attackscale;
            }
        }

        // Starts at 1 and gains 0.2 for each checked job and each checked team while synergy_item
        // is held, so two active synergies give ×1.4; synerhy_Dashitem likewise adds one dash per
        // active synergy.
        float damagerate = 1;
        if (Item_dungun)
        {
            // With 1000 gold this adds 5, which the synergy and xstate multipliers then scale.
            Now_state.attackdamage += GameManager.Instance.Gold * 0.005f;
        }
        foreach (var job in GameManager.Instance.synergyJobs)
        {
            if (job.check)
            {
                if (synergy_item)
                {
                    damagerate += 0.2f;
                }
                if (synerhy_Dashitem)
                {
                    Now_state.dashcount_Max += 1;
                }
            }
        }
        foreach (var team in GameManager.Instance.synergyteams)
        {
            if (team.check)
            {
                if (synergy_item)
                {
                    damagerate += 0.2f;
                }
                if (synerhy_Dashitem)
                {
                    Now_state.dashcount_Max += 1;
                }
            }
        }
        Now_state.attackdamage *= damagerate;

        // Every xstate field is a multiplier; a field at 0 or below counts as 1, so a buff that
        // only sets attackdamage leaves the other stats alone. Example: attackcool 0.5 under a
        // 0.75 multiplier becomes 0.375.
        if (xstates.Count > 0)
        {
            for (int i = 0; i < xstates.Count; i++)
            {
                Now_state.hp *= xstates[i].state.hp > 0 ? xstates[i].state.hp : 1;
                Now_state.attackcool *= xstates[i].state.attackcool > 0 ? xstates[i].state.attackcool : 1;
                Now_state.attackdamage *= xstates[i].state.attackdamage > 0 ? xstates[i].state.attackdamage : 1;
                Now_state.criper *= xstates[i].state.criper > 0 ? xstates[i].state.criper : 1;
                Now_state.cridamage *= xstates[i].state.cridamage > 0 ? xstates[i].state.cridamage : 1;
                Now_state.speed *= xstates[i].state.speed > 0 ? xstates[i].state.speed : 1;
                Now_state.mana *= xstates[i].state.mana > 0 ? xstates[i].state.mana : 1;
                Now_state.dis *= xstates[i].state.dis > 0 ? xstates[i].state.dis : 1;

                Now_state.dashcount_Max *= xstates[i].state.dashcount_Max > 0 ? xstates[i].state.dashcount_Max : 1;
                Now_state.attackscale *= xstates[i].state.attackscale > 0 ? xstates[i].state.attackscale : 1;
            }
        }

        // The afterlife step below adds 1 per axis on top of this scale, so it has to come after
        // this assignment.
        attackeff.transform.localScale = new Vector3(Now_state.attackscale, Now_state.attackscale, Now_state.attackscale);
        attackefftwo.transform.localScale = new Vector3(Now_state.attackscale, Now_state.attackscale, Now_state.attackscale);

        // Each checked synergyJobs entry whose job equals default(Job) triples attackdamage while
        // Item_Curse is set, so two such entries give ×9; this runs after the xstates, on the
        // already scaled value.
        foreach (var job in GameManager.Instance.synergyJobs)
        {
            if (job.job == default(Job) && job.check)
            {
                if (GameManager.Instance.Item_Curse)
                {
                    Now_state.attackdamage *= 3;
                }
            }
        }
        foreach (var team in GameManager.Instance.synergyteams)
        {
            if (team.team == default && team.check && GameManager.Instance.Item_The_afterlife)
            {
                attackeff.transform.localScale += new Vector3(1, 1, 1);
                attackefftwo.transform.localScale += new Vector3(1, 1, 1);
            }
        }

        // Child i is shown only when i < dashcount_Max; a maximum of 2 shows children 0 and 1 and
        // hides the rest.
        for (int i = 0; i < Dash_manager.transform.childCount; i++)
        {
            Dash_manager.transform.GetChild(i).gameObject.SetActive(false);
            if (i < Now_state.dashcount_Max)
            {
                Dash_manager.transform.GetChild(i).gameObject.SetActive(true);
            }
        }

        // Added after every multiplier, so xstates do not scale it: speed 4 adds 20. Update
        // rewrites speed_Attackdamage each frame, but Now_state keeps the amount added here until
        // the next rebuild.
        speed_Attackdamage = Now_state.speed * 5;
        if (speeding_item)
        {
            Now_state.attackdamage += speed_Attackdamage;
        }
    }
    /// <summary>
    /// Base seconds to recharge one dash, scaled in Dashmanager by (1 + rush_C_Check).
    /// </summary>
    public float dashtimeMax = 5;
    public void dashui_Reset()
    {
        // This refills dashes to the truncated maximum and clears the fill overlay (child 2) on
        // each active icon.
        dashcount = (int)Now_state.dashcount_Max;
        for (int i = 0; i < Dash_manager.transform.childCount; i++)
        {
            if (i < Now_state.dashcount_Max)
            {
                Dash_manager.transform.GetChild(i).GetChild(2).GetComponent<Image>().fillAmount = 0;
            }
        }
    }

    public GameObject eletro_pre;
    public GameObject eletrotwo_pre;
    public GameObject meteor_pre;
    public int splashcount;
    public int splashcount_two;

    /// <summary>
    /// Starts the loop by name, so StopCoroutine("eletroCo") can halt it; each further call starts
    /// another loop alongside.
    /// </summary>
    public void eletro()
    {
        StartCoroutine("eletroCo");
    }
    /// <summary>
    /// SetActive(true) does nothing while the object is still active, so a pulse only restarts it
    /// if something has switched it off within the five scaled seconds.
    /// </summary>
    public IEnumerator eletroCo()
    {
        while (true)
        {
            eletro_pre.SetActive(true);
            yield return new WaitForSeconds(5);
        }
    }
    public void eletrotwo()
    {
        StartCoroutine("eletroCotwo");
    }
    /// <summary>
    /// Same five-second pulse as eletroCo, for eletrotwo_pre.
    /// </summary>
    public IEnumerator eletroCotwo()
    {
        while (true)
        {
            eletrotwo_pre.SetActive(true);
            yield return new WaitForSeconds(5);
        }
    }
    public void meteortwo()
    {
        StartCoroutine("meteorCotwo");
    }
    /// <summary>
    /// The first meteor comes only after 30 scaled seconds, then one every 30; each deals five
    /// times attackdamage as read at spawn, so 60 at attackdamage 12.
    /// </summary>
    public IEnumerator meteorCotwo()
    {
        while (true)
        {
            yield return new WaitForSeconds(30);

            GameObject meteor = Instantiate(meteor_pre, transform.position, Quaternion.identity);
            meteor.GetComponent<attack_enemy>().damage = Now_state.attackdamage*5;
        }
    }

    /// <summary>
    /// Each child is a dash icon whose child 2 is the recharge overlay Image; Statesetting,
    /// Dashmanager, dashstart and both reset methods index it this way.
    /// </summary>
    public GameObject Dash_manager;

    public Image HpGage;
    public Image HPBar;

    public MMF_Player playerHit;
    public MMF_Player shildhit;

    public ParticleSystem dasheff;
    /// <summary>
    /// True during the 0.15 s of dashstart; blocks another dash, new basic attacks and Move's
    /// velocity write.
    /// </summary>
    bool dash;
    public LayerMask floorlayer;
    public ParticleSystem attackeff;
    public ParticleSystem attackefftwo;

    public Animator anim;

    public Rigidbody playerrid;

    /// <summary>
    /// When on, Update charges wavetime while not attacking and the next attack releases a wave
    /// sized by that charge.
    /// </summary>
    public bool wave;
    public float wavetime;

    public GameObject wavepre;
    public GameObject waveeff;
    public GameObject waveefftwo;

    /// <summary>
    /// Attack readiness meter: Update adds 2 per second and attack sets it to minus
    /// Now_state.attackcool, so with attackcool 0.5 it climbs from −0.5 to 0.5 and the next swing
    /// is allowed 0.5 s later.
    /// </summary>
    public float attackcool;


    /// <summary>
    /// Default_state is the base; Now_state is replaced wholesale by Statesetting, so writes made
    /// only to Now_state are lost at the next rebuild.
    /// </summary>
    public state Default_state;
    public state Now_state;

    /// <summary>
    /// plusstates hold additive buffs and xstates multiplicative ones; each entry carries its own
    /// buffname, bufftime, bufftimeMax and optional effect instance.
    /// </summary>
    public List<plusstate> plusstates;
    public List<Xstate> xstates;

    /// <summary>
    /// Current health; only heal clamps it to Now_state.hp, so a rebuild that lowers max HP leaves
    /// hp above it until the next heal.
    /// </summary>
    public float hp;

    /// <summary>
    /// True for 0.2 s after a hit (0.3 s with knockback); while set, damage_Calculate drops new
    /// hits and Update skips movement and turning.
    /// </summary>
    public bool hit;

    /// <summary>
    /// Called from Update. It loops from the end so a Remove does not shift entries still to be
    /// visited. A buff expires once bufftime exceeds bufftimeMax, so an Infinity maximum never
    /// expires; each expiry destroys its effect and rebuilds at once, so several expiries in one
    /// frame rebuild several times.
    /// </summary>
    public void bufftimeManager()
    {
        if (plusstates.Count > 0)
        {
            for (int i = plusstates.Count - 1; i >= 0; i--)
            {
                plusstates[i].bufftime += Time.deltaTime;

                if (plusstates[i].bufftime > plusstates[i].bufftimeMax)
                {
                    plusstates[i].bufftime = 0;
                    Destroy(plusstates[i].buffeff);
                    plusstates.Remove(plusstates[i]);
                    Statesetting();
                }
            }
        }
        if (xstates.Count > 0)
        {
            for (int i = xstates.Count - 1; i >= 0; i--)
            {
                xstates[i].bufftime += Time.deltaTime;

                if (xstates[i].bufftime > xstates[i].bufftimeMax)
                {
                    xstates[i].bufftime = 0;
                    Destroy(xstates[i].buffeff);
                    xstates.Remove(xstates[i]);
                    Statesetting();
                }
            }
        }

    }

    /// <summary>
    /// Stores the result of Deepcopy, not the argument, and instantiates the effect prefab as a
    /// child of the player on that stored entry. If a buff of the same name exists, namedesbuff
    /// removes it first, so re-applying restarts the timer instead of stacking; namedesbuff
    /// searches both lists, so a plusstate and an Xstate sharing a name replace each other.
    /// Statesetting runs once at the end.
    /// </summary>
    public void buff(plusstate plusstate = null, Xstate xstate = null)
    {
        if (plusstate != null)
        {
            if (plusstates.Find((plusstate f) => f.buffname == plusstate.buffname) != null)
            {
                namedesbuff(plusstates.Find((plusstate f) => f.buffname == plusstate.buffname).buffname);
                var copy = plusstate.Deepcopy();

                plusstates.Add(copy);
                if (plusstate.buffeff != null)
                {
                    copy.buffeff = Instantiate(plusstate.buffeff, transform);
                }
            }
            else
            {
                var copy = plusstate.Deepcopy();

                plusstates.Add(copy);

                if (plusstate.buffeff != null)
                {
                    copy.buffeff = Instantiate(plusstate.buffeff, transform);
                }
            }


        }
        if (xstate != null)
        {
            if (xstates.Find((Xstate f) => f.buffname == xstate.buffname) != null)
            {
                namedesbuff(xstates.Find((Xstate f) => f.buffname == xstate.buffname).buffname);

                var copy = xstate.Deepcopy();

                xstates.Add(copy);


                if (xstate.buffeff != null)
                {
                    copy.buffeff = Instantiate(xstate.buffeff, transform);
                }
            }
            else
            {
                var copy = xstate.Deepcopy();

                xstates.Add(copy);

                if (xstate.buffeff != null)
                {
                    copy.buffeff = Instantiate(xstate.buffeff, transform);
                }
            }
        }

        Statesetting();
    }
    /// <summary>
    /// Looks the buff up only by buffname, in the list matching the argument, destroys the first
    /// match's effect and removes it; Statesetting runs even when nothing matched.
    /// </summary>
    public void Desbuff(plusstate plusstate = null, Xstate xstate = null)
    {
        if (plusstate != null)
        {

            if (plusstates.Find((plusstate f) => f.buffname == plusstate.buffname) != null)
            {
                if (plusstates.Find((plusstate f) => f.buffname == plusstate.buffname).buffeff != null)
                {
                    Destroy(plusstates.Find((plusstate f) => f.buffname == plusstate.buffname).buffeff);
                }
                plusstates.Remove(plusstates.Find((plusstate f) => f.buffname == plusstate.buffname));
            }
        }
        if (xstate != null)
        {
            if (xstates.Find((Xstate f) => f.buffname == xstate.buffname) != null)
            {
                if (xstates.Find((Xstate f) => f.buffname == xstate.buffname).buffeff != null)
                {
                    Destroy(xstates.Find((Xstate f) => f.buffname == xstate.buffname).buffeff);
                }
                xstates.Remove(xstates.Find((Xstate f) => f.buffname == xstate.buffname));
            }
        }

        Statesetting();
    }
    /// <summary>
    /// Removes the first entry of this name from each list and destroys its effect, but does not
    /// rebuild; buff rebuilds afterwards, any other caller must call Statesetting itself.
    /// </summary>
    public void namedesbuff(string buffname)
    {
        if (plusstates.Find((plusstate f) => f.buffname == buffname) != null)
        {
            if (plusstates.Find((plusstate f) => f.buffname == buffname).buffeff != null)
            {
                Destroy(plusstates.Find((plusstate f) => f.buffname == buffname).buffeff);
            }
            plusstates.Remove(plusstates.Find((plusstate f) => f.buffname == buffname));
        }
        if (xstates.Find((Xstate f) => f.buffname == buffname) != null)
        {
            if (xstates.Find((Xstate f) => f.buffname == buffname).buffeff != null)
            {
                Destroy(xstates.Find((Xstate f) => f.buffname == buffname).buffeff);
            }
            xstates.Remove(xstates.Find((Xstate f) => f.buffname == buffname));
        }
    }

    /// <summary>
    /// Entry point for hits. Hits are dropped while hit is set or during a cutscene, the building
    /// panel or the clear screen. Each checked 전사 synergy spawns warrior_P facing the source at
    /// ground height even when the star check below then drops the hit. While
    /// GameManager.Instance.light_warrior_alter is on the damage becomes 0, but the hit still runs,
    /// so feedback and the hit window still happen.
    /// </summary>
    public void damage_Calculate(GameObject damageobj, float damage, bool playerhit = false, bool start = false)
    {
        if (!hit && !GameManager.Instance.cutstart && !GameManager.Instance.buildingGet.gameObject.activeSelf && !GameManager.Instance.Clear_state.activeSelf)
        {
            foreach (var synergy in GameManager.Instance.synergyJobs)
            {
                if (synergy.job == Job.전사 && synergy.check)
                {
                    var warrior = Instantiate(warrior_P, transform.position, Quaternion.identity);
                    warrior.transform.LookAt(new Vector3(damageobj.transform.position.x,0,damageobj.transform.position.z));
                }
            }

            if(GameManager.Instance.light_warrior_alter)
            {
                damage = 0;
            }

            // When star is set, damage only goes through if the caller passes start = true; a hit
            // is applied once either way.
            if (!star)
            {
                StartCoroutine(damage_CalculateCo(damageobj, damage,playerhit));
            }
            else if (start)
            {
                StartCoroutine(damage_CalculateCo(damageobj, damage, playerhit));
            }
        }
    }

    private float speed_Attackdamage;

    public bool star;

    /// <summary>
    /// Set by the first revive, so Start_relive saves this Player only once; lunacheck and
    /// solacheck record which character Start chose.
    /// </summary>
    private bool onechance;
    private bool lunacheck;
    private bool solacheck;

    public GameObject shild;
    /// <summary>
    /// Moves the player to layer 15 for the whole window and back to 11 at the end, 0.7 s in total
    /// or 0.8 s with knockback. A live shield turns the hit into 0 damage, shows Block! and is
    /// switched off, so it absorbs exactly one hit.
    /// </summary>
    public IEnumerator damage_CalculateCo(GameObject damageobj, float damage, bool Knockback = false)
    {
        gameObject.layer = 15;
        hit = true;
        if (shild.activeSelf)
        {
            damage = 0;
            shildhit.PlayFeedbacks();
        }
        else
        {
            playerHit.PlayFeedbacks();
        }
        // Each checked 전사 synergy halves the damage: 40 becomes 20 with one entry and 10 with two.
        foreach (var synergy in GameManager.Instance.synergyJobs)
        {
            if (synergy.job == Job.전사 && synergy.check)
            {
                damage *= 0.5f;
            }
        }

        hp -= damage;
        Invoke("backhitval", 0.5f);

        // Snaps the back bar to the front bar's current fill; backhitval, invoked 0.5 s later,
        // then lets Update slide the back bar down to the new ratio.
        HpGage_back.fillAmount = HpGage.fillAmount;

        // Player_Hit items fire and No_Hit clears only for damage above 0, so blocked or zeroed
        // hits leave both alone.
        if (damage > 0)
        {
            foreach (item haveitem in ItemManager.Instance.haveitems)
            {
                if (haveitem.situation == situation.Player_Hit)
                {
                    ItemManager.Instance.itemPower(haveitem, situation.Player_Hit);
                }
            }

            No_Hit = false;
        }

        if (!shild.activeSelf)
        {
            GameManager.Instance.dn.Spawn(transform.position, damage);
        }
        else
        {
            GameManager.Instance.dn.Spawn(transform.position, "Block!");
            shild.SetActive(false);
        }
        // Points from the source to the player and is not normalized, so the knockback force below
        // grows with distance: a source 2 units away pushes with 2400.
        var _Dir = transform.position - damageobj.transform.position;
        Instantiate(GameManager.Instance.playerhiteff, transform.position, Quaternion.LookRotation(_Dir));

        // Death is checked at 0.9 rather than 0. The revive applies once when StartManager offers
        // Start_relive: max HP 500 with Start_relive 2 returns the player at 500 × 0.4 = 200. The
        // revive path adds no knockback force but still zeroes velocity after 0.1 s.
        if (hp <= 0.9f)
        {
            if (StartManager.Instance != null && StartManager.Instance.Start_relive > 0 && !onechance)
            {
                onechance = true;

                hp = Now_state.hp * (0.2f * StartManager.Instance.Start_relive);
                if (Knockback)
                {
                    yield return new WaitForSeconds(0.1f);

                    playerrid.linearVelocity = Vector3.zero;
                }


                yield return new WaitForSeconds(0.2f);
                hit = false;

                yield return new WaitForSeconds(0.5f);
                gameObject.layer = 11;
            }
            else
            {
                Die();
            }

        }
        else
        {
            if (Knockback)
            {
                playerrid.AddForce(_Dir * 1200);

                yield return new WaitForSeconds(0.1f);
                playerrid.linearVelocity = Vector3.zero;
            }

            yield return new WaitForSeconds(0.2f);
            hit = false;
            yield return new WaitForSeconds(0.5f);
            gameObject.layer = 11;
        }
    }

    /// <summary>
    /// Hands over to GameManager.GameOver; hit and layer 15 set by the hit coroutine stay as they
    /// are.
    /// </summary>
    public void Die()
    {
        GameManager.Instance.GameOver();
    }

    /// <summary>
    /// Touching any collider tagged Mob counts as a knockback hit for that monster's current
    /// attackdamage.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Mob"))
        {
            damage_Calculate(collision.gameObject, collision.gameObject.GetComponent<monster>().Now_state.attackdamage,true);
        }
    }


    /// <summary>
    /// Starts from the first entry of NowSpawnmobs and swaps in any mob closer to the player while
    /// the current pick is not obj. With no mobs it returns the player's own GameObject, so weapons
    /// aimed with it land on the player.
    /// </summary>
    public GameObject targetfind(GameObject obj)
    {
        if (GameManager.Instance.NowSpawnmobs.Count > 0)
        {
            GameObject nearest = GameManager.Instance.NowSpawnmobs[0];

            foreach (var mob in GameManager.Instance.NowSpawnmobs)
            {
                if (nearest != obj)
                {
                    if (Vector3.Distance(transform.position, nearest.transform.position) > Vector3.Distance(transform.position, mob.transform.position))
                    {
                        nearest = mob;
                    }
                }
            }
            return nearest;
        }
        else
            return gameObject;

    }
    /// <summary>
    /// Call counters for the weapons that fire every Nth call; each weapon resets its own when it
    /// fires.
    /// </summary>
    public int weapononeCount;
    public int weapontwoCount;

    /// <summary>
    /// Every call adds 1; at 100 the coroutine starts and resets the counter on its first step, so
    /// the hundredth call triggers one burst.
    /// </summary>
    public void weapon_1()
    {
        weapononeCount++;
        if (weapononeCount >= 100)
        {
            StartCoroutine("weapon_1Co");
        }
    }
    /// <summary>
    /// Heals 20% of max HP, then drops five strikes 0.7 s apart, retargeting the nearest mob and
    /// reading attackdamage again before each one.
    /// </summary>
    public IEnumerator weapon_1Co()
    {
        weapononeCount = 0;
        heal(Now_state.hp * 0.2f);
        for (int i = 0; i < 5; i++)
        {
            GameObject weapon = Instantiate(weapon_1_pre, targetfind(gameObject).transform.position, Quaternion.identity);
            weapon.GetComponent<attack_enemy>().damage = Now_state.attackdamage; ;

            yield return new WaitForSeconds(0.7f);
        }
    }

    /// <summary>
    /// Every tenth call fires one projectile forward with force 1000; attack calls this once per
    /// combo step when myweapon is 2, so it fires every ten swings.
    /// </summary>
    public void weapon_2()
    {
        weapontwoCount++;
        if (weapontwoCount >= 10)
        {
            weapontwoCount = 0;

            GameObject weapon = Instantiate(weapon_2_pre, transform.position, transform.rotation);
            weapon.GetComponent<attack_enemy>().damage = Now_state.attackdamage;
            weapon.GetComponent<Rigidbody>().AddForce(transform.forward * 1000);
        }
    }
    /// <summary>
    /// Start launches this loop when myweapon is 3; it spawns at once and then every 10 scaled
    /// seconds and never ends on its own. weapon_4 works the same way every 2 s at a fifth of
    /// attackdamage.
    /// </summary>
    public void weapon_3()
    {
        StartCoroutine("weapon_3Co");
    }
    public IEnumerator weapon_3Co()
    {
        while (true)
        {
            GameObject weapon = Instantiate(weapon_3_pre, transform.position, Quaternion.identity);
            weapon.GetComponent<attack_enemy>().damage = Now_state.attackdamage;

            yield return new WaitForSeconds(10);
        }
    }
    public void weapon_4()
    {
        StartCoroutine("weapon_4Co");
    }
    public IEnumerator weapon_4Co()
    {
        while (true)
        {
            GameObject weapon = Instantiate(weapon_4_pre, transform.position, Quaternion.identity);
            weapon.GetComponent<attack_enemy>().damage = Now_state.attackdamage*0.2f;

            yield return new WaitForSeconds(2);
        }
    }

    public void weapon_5()
    {
        StartCoroutine("weapon_5Co");
    }
    /// <summary>
    /// After one second, spawns at the castle's position turned 45° around y, dealing half of
    /// attackdamage.
    /// </summary>
    public IEnumerator weapon_5Co()
    {
        yield return new WaitForSeconds(1);

        GameObject weapon = Instantiate(weapon_5_pre, GameManager.Instance.castle.transform.position, Quaternion.Euler(0, 45, 0));
        weapon.GetComponent<attack_enemy>().damage = Now_state.attackdamage * 0.5f;
    }

    /// <summary>
    /// dashstart calls this 0.15 s into a dash when myweapon is 6; the projectile is pushed with
    /// force 3000 along the player's facing.
    /// </summary>
    public void weapon_6()
    {
        GameObject weapon = Instantiate(weapon_6_pre, transform.position, transform.rotation);
        weapon.GetComponent<attack_enemy>().damage = Now_state.attackdamage;
        weapon.GetComponent<Rigidbody>().AddForce(transform.forward * 3000);
    }
    /// <summary>
    /// Re-rotates the spawn to a random whole-degree yaw from 0 to 359 (the integer Random.Range
    /// excludes 360) before pushing it forward with 2500, for 0.2× attackdamage.
    /// </summary>
    public void weapon_7()
    {
        GameObject weapon = Instantiate(weapon_7_pre, transform.position, transform.rotation);
        weapon.GetComponent<attack_enemy>().damage = Now_state.attackdamage*0.2f;

        weapon.transform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
        weapon.GetComponent<Rigidbody>().AddForce(weapon.transform.forward * 2500);

    }

    public int weapon_8Count;

    /// <summary>
    /// Fires on every fifth skill cast; the damage lives on child 0 of the spawned object, at twice
    /// attackdamage.
    /// </summary>
    public void weapon_8()
    {
        weapon_8Count++;
        if (weapon_8Count >= 5)
        {
            weapon_8Count = 0;

            GameObject weapon = Instantiate(weapon_8_pre, targetfind(gameObject).transform.position, Quaternion.identity);

            weapon.transform.GetChild(0).GetComponent<attack_enemy>().damage = Now_state.attackdamage * 2;
        }
    }

    /// <summary>
    /// Each call has a 10% chance (Random.value ≤ 0.1); on success the player recoils backward with
    /// force 2200 for 0.1 s. attack waits 0.12 s after every call, whether or not it fired.
    /// </summary>
    public void weapon_9()
    {
        if(Random.value <= 0.1f)
        {
            GameObject weapon = Instantiate(weapon_9_pre, transform.position, transform.rotation);
            weapon.GetComponent<attack_enemy>().damage = Now_state.attackdamage;
            StartCoroutine("weapon_9_co");
        }

    }
    public IEnumerator weapon_9_co()
    {
        playerrid.AddForce(transform.forward * -2200.0f);


        yield return new WaitForSeconds(0.1f);
        playerrid.linearVelocity = Vector3.zero;
    }
    /// <summary>
    /// Spawned with no damage value set here, once per skill cast when myweapon is 10.
    /// </summary>
    public void weapon_10()
    {
        Instantiate(weapon_10_pre, transform.position, transform.rotation);
    }

    public bool star_use;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        // charcount 0 sets up Luna and 1 sets up Sola; any other value leaves lunacheck and
        // solacheck false, so Update runs neither skill manager and anim keeps its Inspector
        // value.
        switch (charmanager.Instance.charcount)
        {
            case 0:
                Qskillui_icon.sprite = lunaQskillicon;
                Mskillui_icon.sprite = lunaMskillicon;
                LunaQskillui_EX.SetActive(true);
                LunaMskillui_EX.SetActive(true);


                Qskillui_icon.transform.GetChild(0).GetComponent<Image>().sprite = lunaQskillicon;
                Mskillui_icon.transform.GetChild(0).GetComponent<Image>().sprite = lunaMskillicon;

                anim = luna;

                sola.gameObject.SetActive(false);

                lunacheck = true;

                // attackeff has to be chosen before the Statesetting call further down, which
                // scales it.
                attackeff = lunaoneAtkeff;
                attackefftwo = lunatwoAtkeff;

                if (charmanager.Instance != null)
                {
                    LunaWeapons.transform.GetChild(charmanager.Instance.myweapon).gameObject.SetActive(true);
                }
                else
                {
                    solWeapons.transform.GetChild(0).gameObject.SetActive(true);
                }
                break;
            case 1:
                anim = sola;

                luna.gameObject.SetActive(false);

                solacheck = true;

                SolarQskillui_EX.SetActive(true);
                SolarMskillui_EX.SetActive(true);

                Qskillui_icon.sprite = SolarQskillicon;
                Mskillui_icon.sprite = SolarMskillicon;

                Qskillui_icon.transform.GetChild(0).GetComponent<Image>().sprite = SolarQskillicon;
                Mskillui_icon.transform.GetChild(0).GetComponent<Image>().sprite = SolarMskillicon;

                attackeff = solaroneAtkeff;
                attackefftwo = solartwoAtkeff;

                // Persistent sun aura, kept active from here on; solaManager writes its damage
                // each frame and Update mutes its AudioSource together with the player's.
                Solar_Qskillpre.SetActive(true);

                if (charmanager.Instance != null)
                {
                    solWeapons.transform.GetChild(charmanager.Instance.myweapon).gameObject.SetActive(true);
                }
                else
                {
                    solWeapons.transform.GetChild(0).gameObject.SetActive(true);
                }
                break;
        }
        StartCoroutine(timeAudio());

        // Cheat and start bonuses change Default_state, so they have to come before Statesetting
        // to reach Now_state.
        if (cheat)
        {
            Default_state.hp *= 5000;
            Default_state.attackdamage *= 5000;

            Default_state.attackscale *= 5;

            Default_state.attackcool *= 0.2f;

            Default_state.speed *= 10;
        }
        if (StartManager.Instance != null)
        {
            // Start_attack 2 gives (2 + 1) × 5 = 15 and 0 gives 0, since the extra 1 is only added
            // for a positive level; Start_Hp 3 adds 300 max HP.
            Default_state.attackdamage += (StartManager.Instance.Start_attack + (StartManager.Instance.Start_attack > 0 ? 1 : 0)) * 5;
            Default_state.criper += (StartManager.Instance.Start_criper) * 3;
            Default_state.speed += StartManager.Instance.Start_speed;
            Default_state.hp += StartManager.Instance.Start_Hp * 100;
        }

        Statesetting();
        // The run starts at full health of the rebuilt maximum.
        hp = Now_state.hp;

        No_Hit = true;

        if (charmanager.Instance != null)
        {
            if (charmanager.Instance.myweapon == 3)
            {
                weapon_3();
            }
        }
        if (charmanager.Instance != null)
        {
            if (charmanager.Instance.myweapon == 4)
            {
                weapon_4();
            }
        }
    }

    /// <summary>
    /// Caps at Now_state.hp; a negative amount lowers hp without any death check.
    /// </summary>
    public void heal(float healhp)
    {
        hp += healhp;

        if (hp > Now_state.hp)
            hp = Now_state.hp;

    }
    /// <summary>
    /// Recharges one dash at a time over dashtimeMax × (1 + rush_C_Check), e.g. 5 × 1.2 = 6 s. The
    /// charging icon is (max − 1) − dashcount, so with max 3 and one dash left it is icon 1, and
    /// its overlay runs from 1 down to 0. Time left over past the threshold is discarded when
    /// dashtime resets.
    /// </summary>
    public void Dashmanager()
    {
        if (dashcount < Now_state.dashcount_Max)
        {
            dashtime += Time.deltaTime;

            float dashTimeMax = dashtimeMax * (1 + GameManager.Instance.rush_C_Check);
            Dash_manager.transform.GetChild((int)(Now_state.dashcount_Max - 1) - dashcount).GetChild(2).GetComponent<Image>().fillAmount = (dashTimeMax - dashtime) / dashTimeMax;

            if (dashtime >= dashTimeMax)
            {
                dashtime = 0;
                dashcount++;
            }
        }
    }

    /// <summary>
    /// Runs on each unblocked frame. Fill is 1 − elapsed / cooldown, so 3 s into a 12 s cooldown
    /// shows 0.75, and the ready effects light up at full. Casts only register at timeScale 1,
    /// although the timers keep advancing under slowed time.
    /// </summary>
    public void lunaManager()
    {
        Luna_Qskill_cool += Time.deltaTime;
        Luna_Mouseskill_cool += Time.deltaTime;

        float qcoolmax = Luna_Qskill_coolMax * (1 + GameManager.Instance.Time_C_Check);
        float mcoolmax = Luna_Mouseskill_coolMax * (1 + GameManager.Instance.Time_C_Check);

        Qskillui.fillAmount = 1 - Luna_Qskill_cool / qcoolmax;
        Mskillui.fillAmount = 1 - Luna_Mouseskill_cool / mcoolmax;

        Qskilleff.SetActive(Luna_Qskill_cool >= qcoolmax);
        Mskilleff.SetActive(Luna_Mouseskill_cool >= mcoolmax);

        if (Time.timeScale == 1)
        {
            if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.JoystickButton4))
            {
                if (Luna_Qskill_cool >= qcoolmax)
                {
                    // Q cast: 3× attackdamage on the des component, 0.1 mana to every unit (0.35
                    // with ice_alter), weapon hooks, cooldown restart, then Skill items.
                    GameObject qskill = Instantiate(Luna_Qskillpre, transform.position, Quaternion.identity);
                    qskill.GetComponent<des>().damage = Now_state.attackdamage * 3;

                    if (charmanager.Instance != null)
                    {
                        if (charmanager.Instance.myweapon == 8)
                        {
                            weapon_8();
                        }
                    }
                    if (charmanager.Instance != null)
                    {
                        if (charmanager.Instance.myweapon == 10)
                        {
                            weapon_10();
                        }
                    }

                    foreach (var unit in GameManager.Instance.nowunits_Pre)
                    {
                        GameManager.Instance.ManaPlus(unit, 0.1f);
                    }
                    if (Tower_sliverha != null)
                    {
                        var tower = Tower_sliverha.GetComponent<Tower>();

                        tower.sliverha();
                    }
                    if (ice_alter)
                    {
                        foreach (var unit in GameManager.Instance.nowunits_Pre)
                        {
                            GameManager.Instance.ManaPlus(unit, 0.25f);
                        }
                    }
                    Luna_Qskill_cool = 0;
                    foreach (item haveitem in ItemManager.Instance.haveitems)
                    {
                        if (haveitem.situation == situation.Skill)
                        {
                            ItemManager.Instance.itemPower(haveitem, situation.Skill);
                        }
                    }
                }
            }
            if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.JoystickButton5))
            {
                if (Luna_Mouseskill_cool >= mcoolmax)
                {

                    // Also waits until no basic attack is in progress, because lunaskillco holds
                    // attackstart; a press of pad button 5 sets padattack so Update aims with the
                    // right stick.
                    if (!attackstart)
                    {
                        if(Input.GetKeyDown(KeyCode.JoystickButton5))
                        {
                            padattack = true;
                        }

                        attackstart = true;

                        StartCoroutine(lunaskillco());

                        foreach (var unit in GameManager.Instance.nowunits_Pre)
                        {
                            GameManager.Instance.ManaPlus(unit, 0.1f);
                        }
                        if (charmanager.Instance != null)
                        {
                            if (charmanager.Instance.myweapon == 8)
                            {
                                weapon_8();
                            }
                        }
                        if (charmanager.Instance != null)
                        {
                            if (charmanager.Instance.myweapon == 10)
                            {
                                weapon_10();
                            }
                        }
                        if (Tower_sliverha != null)
                        {
                            var tower = Tower_sliverha.GetComponent<Tower>();

                            tower.sliverha();
                        }
                        if (ice_alter)
                        {
                            foreach (var unit in GameManager.Instance.nowunits_Pre)
                            {
                                GameManager.Instance.ManaPlus(unit, 0.25f);
                            }
                        }
                        // Reset here and again in lunaskillco after the shot, so the 0.3 s windup
                        // does not count toward the next cooldown.
                        Luna_Mouseskill_cool = 0;
                        foreach (item haveitem in ItemManager.Instance.haveitems)
                        {
                            if (haveitem.situation == situation.Skill)
                            {
                                ItemManager.Instance.itemPower(haveitem, situation.Skill);
                            }
                        }
                    }
                }
            }

        }

    }
    /// <summary>
    /// Plays the attack animation, waits 0.3 s, then fires shotCount shots 25° apart (one straight
    /// shot at the count set here), each scaled by the attack effect's x scale and dealing 2×
    /// attackdamage. attackstart stays set for 0.2 s more.
    /// </summary>
    public IEnumerator lunaskillco()
    {
        attackstart = true;
        anim.SetTrigger("attack");

        anim.SetBool("Runcheck", inputstart);

        anim.SetInteger("attackRansint", 0);

        yield return new WaitForSeconds(0.3f);
        int shotCount = 1;
        {
            for (int i = 0; i < shotCount; i++)
            {
                GameObject shot = Instantiate(Luna_Mouseskillpre, transform.position, transform.rotation);
                shot.GetComponent<lunaskill>().player = transform;
                shot.transform.rotation *= Quaternion.Euler(0, i * 25, 0);
                shot.GetComponent<Rigidbody>().AddForce(shot.transform.forward * 1500);

                shot.transform.localScale *= GameManager.Instance.player.attackeff.transform.localScale.x;
                shot.transform.GetComponent<attack_enemy>().damage = Now_state.attackdamage * 2;
            }
        }
        anim.SetTrigger("Stop");

        Luna_Mouseskill_cool = 0;

        yield return new WaitForSeconds(0.2f);
        attackstart = false;
    }
    /// <summary>
    /// Same cooldown, UI and input scheme as lunaManager. The aura's damage is written every frame,
    /// so stat changes reach it at once: attackdamage 50 gives 15.
    /// </summary>
    public void solaManager()
    {
        Solar_Qskill_cool += Time.deltaTime;
        Solar_Mouseskill_cool += Time.deltaTime;

        float qcoolmax = Solar_Qskill_coolMax * (1 + GameManager.Instance.Time_C_Check);
        float mcoolmax = Solar_Mouseskill_coolMax * (1 + GameManager.Instance.Time_C_Check);

        Qskillui.fillAmount = 1 - Solar_Qskill_cool / qcoolmax;
        Mskillui.fillAmount = 1 - Solar_Mouseskill_cool / mcoolmax;

        Qskilleff.SetActive(Solar_Qskill_cool >= qcoolmax);
        Mskilleff.SetActive(Solar_Mouseskill_cool >= mcoolmax);

        Solar_Qskillpre.GetComponent<attack_enemy>().damage = Now_state.attackdamage * sunDamage;
        if (Time.timeScale == 1)
        {
            if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.JoystickButton4))
            {
                if (Solar_Qskill_cool >= qcoolmax)
                {
                    if (ice_alter)
                    {
                        foreach (var unit in GameManager.Instance.nowunits_Pre)
                        {
                            GameManager.Instance.ManaPlus(unit, 0.25f);
                        }
                    }
                    if (charmanager.Instance != null)
                    {
                        if (charmanager.Instance.myweapon == 8)
                        {
                            weapon_8();
                        }
                    }
                    if (charmanager.Instance != null)
                    {
                        if (charmanager.Instance.myweapon == 10)
                        {
                            weapon_10();
                        }
                    }
                    if (Tower_sliverha != null)
                    {
                        var tower = Tower_sliverha.GetComponent<Tower>();

                        tower.sliverha();
                    }
                    // Q shot faces the player's direction, is scaled by the attack effect's x
                    // scale and deals 3× attackdamage; unlike lunaManager, only ice_alter grants
                    // mana here.
                    GameObject qskill = Instantiate(Solar_Qskillpre_real, transform.position, transform.rotation);
                    qskill.transform.localScale *= GameManager.Instance.player.attackeff.transform.localScale.x;

                    qskill.transform.GetComponent<attack_enemy>().damage = Now_state.attackdamage * 3;
                    Solar_Qskill_cool = 0;
                    foreach (item haveitem in ItemManager.Instance.haveitems)
                    {
                        if (haveitem.situation == situation.Skill)
                        {
                            ItemManager.Instance.itemPower(haveitem, situation.Skill);
                        }
                    }
                }
            }
            if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.JoystickButton5))
            {
                if (Solar_Mouseskill_cool >= mcoolmax)
                {
                    if (ice_alter)
                    {
                        foreach (var unit in GameManager.Instance.nowunits_Pre)
                        {
                            GameManager.Instance.ManaPlus(unit, 0.25f);
                        }
                    }
                    if (Tower_sliverha != null)
                    {
                        var tower = Tower_sliverha.GetComponent<Tower>();

                        tower.sliverha();
                    }
                    // One blast at the player plus one at each unit in nowunits_Pre, each at 2×
                    // attackdamage, so three units give four blasts; none of them gets the attack
                    // scale.
                    GameObject mskill = Instantiate(Solar_Mskillpre_real, transform.position, transform.rotation);
                    if (charmanager.Instance != null)
                    {
                        if (charmanager.Instance.myweapon == 8)
                        {
                            weapon_8();
                        }
                    }
                    if (charmanager.Instance != null)
                    {
                        if (charmanager.Instance.myweapon == 10)
                        {
                            weapon_10();
                        }
                    }
                    mskill.transform.GetComponent<attack_enemy>().damage = Now_state.attackdamage * 2;

                    foreach (var unit in GameManager.Instance.nowunits_Pre)
                    {
                        GameObject copy = Instantiate(Solar_Mskillpre_real, unit.transform.position, transform.rotation);

                        copy.transform.GetComponent<attack_enemy>().damage = Now_state.attackdamage * 2;
                    }
                    Solar_Mouseskill_cool = 0;
                    foreach (item haveitem in ItemManager.Instance.haveitems)
                    {
                        if (haveitem.situation == situation.Skill)
                        {
                            ItemManager.Instance.itemPower(haveitem, situation.Skill);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Current wave charge, 0.2 to 8 while charging; attack consumes it and resets it to 0.
    /// </summary>
    float power;
    /// <summary>
    /// Times the ten-second global light_warrior_alter window; light_warOn latches after the first
    /// start, so low HP opens that window only once per Player.
    /// </summary>
    public float light_wartime;

    public bool light_warOn;

    /// <summary>
    /// Set when an attack comes from the pad, so aiming follows the right stick instead of the
    /// mouse until the attack clears it.
    /// </summary>
    private bool padattack;

    // Update is called once per frame
    void Update()
    {
        // The cutscene check runs first and the store check second, so the store's result wins:
        // with the store closed, sound is re-enabled even during a cutscene.
        if (GameManager.Instance.cutstart)
        {
            Solar_Qskillpre.GetComponent<AudioSource>().volume = 0;
            Solar_Qskillpre.GetComponent<AudioSource>().enabled = false;
            GetComponent<AudioSource>().volume = 0;
            GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            Solar_Qskillpre.GetComponent<AudioSource>().volume = 1;
            Solar_Qskillpre.GetComponent<AudioSource>().enabled = true;
            GetComponent<AudioSource>().volume = 1;
            GetComponent<AudioSource>().enabled = true;
        }
        if (storemanager.Instance.gameObject.activeSelf)
        {

            Solar_Qskillpre.GetComponent<AudioSource>().volume = 0;
            Solar_Qskillpre.GetComponent<AudioSource>().enabled = false;
            GetComponent<AudioSource>().volume = 0;
            GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            Solar_Qskillpre.GetComponent<AudioSource>().volume = 1;
            Solar_Qskillpre.GetComponent<AudioSource>().enabled = true;
            GetComponent<AudioSource>().volume = 1;
            GetComponent<AudioSource>().enabled = true;
        }

        // The global window lasts 10 s of scaled time and then clears itself.
        if (GameManager.Instance.light_warrior_alter)
        {
            light_wartime += Time.deltaTime;

            if (light_wartime >= 10)
            {
                light_wartime = 0;

                GameManager.Instance.light_warrior_alter = false;
            }
        }
        // The threshold is 30% of max HP, or all of it with warrior_alter_three; max 500 gives
        // 150. While below, buff replaces the same-named entry every frame (1.5× damage, 0.75×
        // attack cooldown) and the state is rebuilt twice; above it, Desbuff removes the entry.
        if (warrior_alter)
        {
            if(hp <= Now_state.hp * (warrior_alter_three?1:0.3f))
            {
                if(light_warrior_alter)
                {
                    if(!GameManager.Instance.light_warrior_alter)
                    {
                        if(!light_warOn)
                        {
                            light_wartime = 0;
                            light_warOn = true;
                            GameManager.Instance.light_warrior_alter = true;
                        }
                    }
                }

                waralter.state.attackdamage = 1.5f;
                waralter.state.attackcool = 0.75f;
                waralter.buffname = "광전사의 제단";
                waralter.bufftimeMax = Mathf.Infinity;
                buff(xstate: waralter);
                Statesetting();
            }
            else
            {
                Desbuff(xstate: waralter);
            }
        }
        // While the camera moves, the player is held still every frame.
        if (Camera.main.GetComponent<CameraManager>().cameraGo)
        {
            GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
            anim.SetTrigger("Stop");
        }
        // Everything below is skipped during a cutscene, tustop, the building panel or a camera
        // move, including buff timers, dash recharge and HP bars, so buffs do not expire in those
        // states.
        if (GameManager.Instance.cutstart||GameManager.Instance.tustop ||GameManager.Instance.buildingGet.gameObject.activeSelf||Camera.main.GetComponent<CameraManager>().cameraGo)
        {

        }
        else
        {
            if (!Camera.main.GetComponent<CameraManager>().cameraGo)
            {
                
                if (lunacheck)
                {
                    if (!TutorialManager.Instance.gameObject.activeSelf)
                    {
                        lunaManager();
                    }
                    else
                    {


                        // During the tutorial, skills stay off until levelCount exceeds 2.
                        if (TutorialManager.Instance.levelCount > 2)
                        {
                            lunaManager();
                        }

                    }
                }
                else if (solacheck)
                {
                    if (!TutorialManager.Instance.gameObject.activeSelf)
                    {
                        solaManager();
                    }
                    else
                    {
                        if (TutorialManager.Instance.levelCount > 2)
                        {
                            solaManager();
                        }
                    }
                }


            }
            speed_Attackdamage = Now_state.speed * 0.1f;

            attackcool += Time.deltaTime * 2;


            bufftimeManager();

            // Right-stick input triggers an attack once |x| + |y| ≥ 0.5, e.g. 0.3 and 0.3, and
            // marks it as a pad attack.
            float Horizonia = Input.GetAxis("RightStickHorizontal");
            float vertical = Input.GetAxis("RightStickVertical");


            if (!Camera.main.GetComponent<CameraManager>().cameraGo)
            {
                if (!attackstart && attackcool >= Now_state.attackcool)
                {
                    if (Input.GetMouseButton(0) || Input.GetKey(KeyCode.JoystickButton2) || Mathf.Abs(Horizonia) + Mathf.Abs(vertical) >= 0.5f)
                    {
                        if (!dash && !PM)
                        {
                            attackstart = true;

                            // The combo starts over at step 0 when more than one second has passed
                            // since the previous attack ended.
                            if (Time.time - lastAttackTime > 1)
                            {
                                attackcombocount = 0;
                            }

                            StartCoroutine("attack");


                            if (Input.GetKey(KeyCode.JoystickButton2) || Mathf.Abs(Horizonia) + Mathf.Abs(vertical) >= 0.5f)
                            {
                                padattack = true;
                            }


                        }
                    }
                }
            }

            // dashdir comes from raw axes before the 0.1 dead zone, so slight stick drift still
            // steers a dash. Move has its own dash check, but dashstart sets dash on its first
            // synchronous step, so one key press cannot dash twice.
            float RunHorizonia = Input.GetAxisRaw("Horizontal");
            float Runvertical = Input.GetAxisRaw("Vertical");
            Vector3 dashdir = new Vector3(RunHorizonia, 0, Runvertical);
            if (Mathf.Abs(RunHorizonia) < 0.1f)
            {
                RunHorizonia = 0;
            }
            if (Mathf.Abs(Runvertical) < 0.1f)
            {
                Runvertical = 0;
            }
            if (!Camera.main.GetComponent<CameraManager>().cameraGo)
            {
                if (!dash)
                {
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton1))
                    {
                        if (dashcount > 0)
                        {
                            StartCoroutine(dashstart(dashdir.normalized));
                        }
                    }
                }
            }
            // The player neither moves nor turns while attacking; during the windup between
            // attackstart and attacking it turns toward the mouse or right stick instead of the
            // run direction.
            if (!hit && !attacking && Time.timeScale != 0 && !Camera.main.GetComponent<CameraManager>().cameraGo)
            {
                if (!stop && !Camera.main.GetComponent<CameraManager>().cameraGo)
                {
                    Move();
                }

                if (!attackstart)
                {
                    Rot();
                }
                else
                {
                    if (!padattack)
                    {
                        RotateToMouseDirection();
                    }
                    else
                    {
                        Vector3 _direction = new Vector3(Horizonia, 0, vertical);
                        // LookRotation with a zero vector cannot turn, so a pad attack started
                        // from buttons with the stick idle keeps the hero's facing.
                        if (_direction != Vector3.zero)
                            transform.rotation = Quaternion.LookRotation(_direction);
                    }

                }
            }
            // wavetime clamps at 5 and power = Lerp(0.2, 8, wavetime / 5): 2.5 s gives 4.1 and an
            // effect scale of 2.5 − 4.1 / 4 ≈ 1.48. Power reaches 5 after about 3.08 s, when the
            // charged effect takes over.
            if (wave && !attackstart)
            {
                wavetime += Time.deltaTime;
                wavetime = Mathf.Clamp(wavetime, 0, 5);
                power = Mathf.Lerp(0.2f, 8, (wavetime / 5));
                waveeff.transform.localScale = new Vector3(2.5f - power / 4, 2.5f - power / 4, 2.5f - power / 4);

                if (power >= 5)
                {
                    waveeff.SetActive(false);
                    waveefftwo.SetActive(true);
                }
            }

            // Both numbers are truncated, so 0.95 hp shows 0; the front bar eases toward hp / max
            // at rate 5 per second.
            hptext.text = ((int)hp).ToString() + " / " + ((int)Now_state.hp).ToString();
            HpGage.fillAmount = Mathf.Lerp(HpGage.fillAmount, hp / Now_state.hp, Time.deltaTime * 5);

            // Once backhit is set, the back bar eases down too, and when the front bar is within
            // 0.00001 of it the chase stops and the two snap together.
            if (backhit)
            {
                HpGage_back.fillAmount = Mathf.Lerp(HpGage_back.fillAmount, hp / Now_state.hp, Time.deltaTime * 5);
                if (HpGage.fillAmount >= HpGage_back.fillAmount - 0.00001f)
                {
                    backhit = false;
                    HpGage_back.fillAmount = HpGage.fillAmount;
                }
            }

            Dashmanager();
        }

    }
    /// <summary>
    /// Set 0.5 s after a hit by Invoke, so the back bar lingers before it drains.
    /// </summary>
    [HideInInspector]
    public bool backhit;

    public void backhitval()
    {
        backhit = true;
    }
    /// <summary>
    /// Next combo step, 0 to 3; lastAttackTime is the Time.time at which the last attack ended.
    /// </summary>
    public int attackcombocount = 0;
    float lastAttackTime = 0f;
    /// <summary>
    /// attacking runs from after the windup to the end of the attack and blocks movement;
    /// attackstart runs from the press to the end, and step 1 clears it early.
    /// </summary>
    [HideInInspector]
    public bool attacking;

    /// <summary>
    /// Attacks counted under the 속도광 synergy, capped at 200.
    /// </summary>
    public int speedcount;

    public bool inputstart;
    public bool attackstart;

    public Camera mainCamera;

    public float dashtime;
    public int dashcount;

    /// <summary>
    /// Runs one combo step per call. Steps 0 and 1 use attackeff, with the Damage on child (1, 0)
    /// switched on during the swing; steps 2 and 3 use attackefftwo and enable its collider. Each
    /// step plays the animation, sets damage from Now_state, waits a windup, fires Player_Attack
    /// items, swings, runs weapon hooks, lunges forward with force 200 unless dashing or in the
    /// tutorial, and holds an active window of 0.4 × attackcool seconds.
    /// </summary>
    public IEnumerator attack()
    {
        // Releasing a charge deals attackdamage × power at scale 0.3 × power; full charge 8 gives
        // 8× damage at scale 2.4.
        if (wave)
        {
            GameObject obj = Instantiate(wavepre, transform.position, Quaternion.identity);
            obj.GetComponent<attack_enemy>().damage = Now_state.attackdamage * power;
            obj.transform.localScale = new Vector3(power * 0.3f, power * 0.3f, power * 0.3f);
            waveeff.SetActive(false);
            wavetime = 0;
            power = 0;
            waveefftwo.SetActive(false);
        }
        attackcool = -Now_state.attackcool;

        // Animation and particle speed both equal 2.5 − 2.5 × attackcool: 0.6 gives 1.0 and 0.2
        // gives 2.0, and at attackcool 1 it is 0.
        anim.SetFloat("Attackspeed", 2.5f - Now_state.attackcool * 2.5f);

        var ones = attackeff.GetComponentsInChildren<ParticleSystem>(true);
        var twos = attackefftwo.GetComponentsInChildren<ParticleSystem>(true);

       if(GameManager.Instance.shadowDragons.Count > 0)
        {
            for(int i = 0;i< GameManager.Instance.shadowDragons.Count; i++)
            {
                GameManager.Instance.shadowDragons[i].skill();
            }
        }
       if(GameManager.Instance.skullDragons.Count > 0)
        {
            for(int i = 0;i< GameManager.Instance.skullDragons.Count; i++)
            {
                GameManager.Instance.skullDragons[i].skill();
            }
        }

        foreach (var part in ones)
        {
            var main = part.main;
            main.simulationSpeed = 2.5f - Now_state.attackcool * 2.5f;
        }
        foreach (var part in twos)
        {
            var main = part.main;
            main.simulationSpeed = 2.5f - Now_state.attackcool * 2.5f;
        }

        // Each attack raises speedcount (up to 200) and re-applies the "Player" Xstate with
        // attackcool 0.99^speedcount: 10 attacks give about 0.904 and 200 give about 0.134. buff
        // replaces the entry by name, so only the latest multiplier applies.
        foreach (var synergy in GameManager.Instance.synergyJobs)
        {
            if (synergy.job == Job.속도광 && synergy.check)
            {
                Xstate speedbuff = new Xstate();
                speedbuff.state = new state();
                speedbuff.buffname = "Player";
                speedbuff.bufftimeMax = Mathf.Infinity;
                speedcount++;
                if (speedcount >= 200)
                {
                    speedcount = 200;
                }
                speedbuff.state.attackcool = 1;
                for (int i = 0; i < speedcount; i++)
                {

                    speedbuff.state.attackcool *= 0.99f;
                }

                buff(xstate: speedbuff);
            }
        }

        switch (attackcombocount)
        {
            case 0:

                anim.SetTrigger("attack");

                anim.SetInteger("attackRansint", 0);

                anim.SetBool("Runcheck", inputstart);

                if (wallele)
                {
                    GameManager.Instance.Wall_B.GetComponent<Wall_Buliding>().elewall();
                }

                attackeff.transform.GetChild(1).GetChild(0).GetComponent<Damage>().damage = Now_state.attackdamage;

                yield return new WaitForSeconds(0.05f);

                attacking = true;

                if (!dash)
                {
                    GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
                }


                foreach (item haveitem in ItemManager.Instance.haveitems)
                {
                    if (haveitem.situation == situation.Player_Attack)
                    {
                        ItemManager.Instance.itemPower(haveitem, situation.Player_Attack);
                    }
                }


                attackeff.GetComponent<Animator>().SetTrigger("Attack");


                    attackeff.Play();

                attackeff.transform.GetChild(1).gameObject.SetActive(true);

                // With attackcool 0.5 this waits 0.1 s before the weapon hooks, and the active
                // window below lasts another 0.2 s.
                yield return new WaitForSeconds(0.1f * (Now_state.attackcool * 2));


                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 2)
                    {
                        weapon_2();
                    }
                }
                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 7)
                    {
                        weapon_7();
                    }
                }
                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 9)
                    {
                        weapon_9();
                        yield return new WaitForSeconds(0.12f);
                    }
                }
                if (!dash && !TutorialManager.Instance.gameObject.activeSelf)
                {
                    GetComponent<Rigidbody>().AddForce(transform.forward * 200);

                }

                attackeff.GetComponent<AudioSource>().Play();

                yield return new WaitForSeconds(0.2f * (Now_state.attackcool * 2));

                attackeff.transform.GetChild(1).gameObject.SetActive(false);

                attackcombocount++;
                break;
            case 1:

                anim.SetTrigger("attack");

                anim.SetInteger("attackRansint", 1);

                anim.SetBool("Runcheck", inputstart);

                if (wallele)
                {
                    GameManager.Instance.Wall_B.GetComponent<Wall_Buliding>().elewall();
                }

                attackeff.transform.GetChild(1).GetChild(0).GetComponent<Damage>().damage = Now_state.attackdamage;

                yield return new WaitForSeconds(0.05f);

                attacking = true;

                if (!dash)
                {
                    GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
                }


                foreach (item haveitem in ItemManager.Instance.haveitems)
                {
                    if (haveitem.situation == situation.Player_Attack)
                    {
                        ItemManager.Instance.itemPower(haveitem, situation.Player_Attack);
                    }
                }
                attackeff.GetComponent<Animator>().SetTrigger("Attack");

                attackeff.Play();
                attackeff.transform.GetChild(1).gameObject.SetActive(true);

                yield return new WaitForSeconds(0.1f * (Now_state.attackcool * 2));

                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 2)
                    {
                        weapon_2();
                    }
                }
                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 7)
                    {
                        weapon_7();
                    }
                }
                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 9)
                    {
                        weapon_9();
                        yield return new WaitForSeconds(0.12f);
                    }
                }


                if (!dash && !TutorialManager.Instance.gameObject.activeSelf)
                {
                    GetComponent<Rigidbody>().AddForce(transform.forward * 200);

                }

                attackeff.GetComponent<AudioSource>().Play();
                yield return new WaitForSeconds(0.2f * (Now_state.attackcool * 2));

                attackeff.transform.GetChild(1).gameObject.SetActive(false);

                // Step 1 clears padattack and attackstart before the shared tail, which clears
                // them again.
                padattack = false;
                attackstart = false;
                if (wave)
                {
                    waveeff.SetActive(true);
                }
                attackcombocount++;
                break;
            case 2:
                anim.SetTrigger("attack");

                anim.SetInteger("attackRansint", 2);

                anim.SetBool("Runcheck", inputstart);

                if (wallele)
                {
                    GameManager.Instance.Wall_B.GetComponent<Wall_Buliding>().elewall();
                }

                attackefftwo.GetComponent<Damage>().damage = Now_state.attackdamage;

                yield return new WaitForSeconds(0.1f);


                attacking = true;
                if (!dash)
                {
                    GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
                }


                foreach (item haveitem in ItemManager.Instance.haveitems)
                {
                    if (haveitem.situation == situation.Player_Attack)
                    {
                        ItemManager.Instance.itemPower(haveitem, situation.Player_Attack);
                    }
                }

                attackefftwo.Play();

                yield return new WaitForSeconds(0.1f * (Now_state.attackcool * 2));

                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 2)
                    {
                        weapon_2();
                    }
                }
                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 7)
                    {
                        weapon_7();
                    }
                }
                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 9)
                    {
                        weapon_9();
                        yield return new WaitForSeconds(0.12f);
                    }
                }

                attackefftwo.GetComponent<AudioSource>().Play();

                if (!dash && !TutorialManager.Instance.gameObject.activeSelf)
                {
                    GetComponent<Rigidbody>().AddForce(transform.forward * 200);

                }

                attackefftwo.GetComponent<Collider>().enabled = true;
                yield return new WaitForSeconds(0.2f * (Now_state.attackcool * 2));


                attackefftwo.GetComponent<Collider>().enabled = false;

                attackcombocount++;
                break;
            case 3:


                anim.SetTrigger("attack");

                anim.SetInteger("attackRansint", 3);

                anim.SetBool("Runcheck", inputstart);

                if (wallele)
                {
                    GameManager.Instance.Wall_B.GetComponent<Wall_Buliding>().elewall();
                }

                attackefftwo.GetComponent<Damage>().damage = Now_state.attackdamage;

                yield return new WaitForSeconds(0.1f);


                attacking = true;
                if (!dash)
                {
                    GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
                }


                foreach (item haveitem in ItemManager.Instance.haveitems)
                {
                    if (haveitem.situation == situation.Player_Attack)
                    {
                        ItemManager.Instance.itemPower(haveitem, situation.Player_Attack);
                    }
                }

                attackefftwo.Play();

                yield return new WaitForSeconds(0.1f * (Now_state.attackcool * 2));

                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 2)
                    {
                        weapon_2();
                    }
                }
                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 7)
                    {
                        weapon_7();
                    }
                }
                if (charmanager.Instance != null)
                {
                    if (charmanager.Instance.myweapon == 9)
                    {
                        weapon_9();
                        yield return new WaitForSeconds(0.12f);
                    }
                }

                attackefftwo.GetComponent<AudioSource>().Play();

                if (!dash && !TutorialManager.Instance.gameObject.activeSelf)
                {
                    GetComponent<Rigidbody>().AddForce(transform.forward * 200);

                }

                attackefftwo.GetComponent<Collider>().enabled = true;
                yield return new WaitForSeconds(0.2f * (Now_state.attackcool * 2));


                attackefftwo.GetComponent<Collider>().enabled = false;
                // Step 3 wraps the combo to 0 and sets the cooldown again, so the pause after a
                // full combo is measured from its end rather than its start.
                attackcombocount = 0;
                attackcool = -Now_state.attackcool;
                break;
        }

        // Stops any lunge left over, then records the end time used for the one-second combo
        // reset.
        GetComponent<Rigidbody>().linearVelocity = Vector3.zero;

        // 공격이 끝난 후 마지막 공격 시간을 업데이트합니다.
        lastAttackTime = Time.time;
        attacking = false;
        padattack = false;
        attackstart = false;
        if (wave)
        {
            waveeff.SetActive(true);
        }

        anim.SetTrigger("attackend");
    }
    /// <summary>
    /// Casts the mouse ray onto the horizontal plane through the origin and faces the hit point; if
    /// the ray misses that plane, the rotation is left unchanged.
    /// </summary>
    private void RotateToMouseDirection()
    {
        Plane plane = new Plane(Vector3.up, new Vector3(0, 0, 0));
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        if (plane.Raycast(ray, out float distance))
        {
            Quaternion newRotation = Quaternion.LookRotation((ray.GetPoint(distance) - transform.position).normalized);
            transform.rotation = newRotation;
        }

    }
    /// <summary>
    /// Like dashui_Reset, but clears the overlay on every icon, shown or hidden.
    /// </summary>
    public void waveDashfull()
    {
        dashcount = (int)Now_state.dashcount_Max;
        for (int i = 0; i < Dash_manager.transform.childCount; i++)
        {
            Dash_manager.transform.GetChild(i).GetChild(2).GetComponent<Image>().fillAmount = 0;
        }
    }
    /// <summary>
    /// Before spending, it fills the overlay of icon (max − 1) − dashcount when not at the maximum:
    /// max 3 with 2 left marks icon 0. A dash costs one charge even with no input, because a zero
    /// direction normalizes to zero and adds no force. The player sits on layer 15 for 0.15 s, then
    /// velocity is zeroed and the layer returns to 11.
    /// </summary>
    public IEnumerator dashstart(Vector3 movedir)
    {
        if (dashcount != Now_state.dashcount_Max)
            Dash_manager.transform.GetChild((int)(Now_state.dashcount_Max - 1) - dashcount).GetChild(2).GetComponent<Image>().fillAmount = 1;

        foreach (item haveitem in ItemManager.Instance.haveitems)
        {
            if (haveitem.situation == situation.Dash)
            {
                ItemManager.Instance.itemPower(haveitem, situation.Dash);
            }
        }
        if (GameManager.Instance.conquerors.Count > 0)
        {
            for (int i = 0; i < GameManager.Instance.conquerors.Count; i++)
            {
                GameManager.Instance.conquerors[i].skill();
            }
        }

        gameObject.layer = 15;

        dashcount--;

        dash = true;
        anim.SetTrigger("Dash");
        dasheff.Play();
        dasheff.GetComponent<AudioSource>().Play();
        playerrid.AddForce(movedir * 3000);

        yield return new WaitForSeconds(0.15f);

        if (charmanager.Instance != null)
        {
            if (charmanager.Instance.myweapon == 6)
            {
                weapon_6();
            }
        }
        playerrid.linearVelocity = Vector3.zero;

        dash = false;

        gameObject.layer = 11;
    }

    /// <summary>
    /// The speed curve Lerp(speed, 9, clamp01(speed / 9)) gives 5 at speed 3, 8 at 6 and 9 at 9 or
    /// more. Raw input is not normalized, so diagonals move about 1.41× faster. Velocity is set
    /// directly, replacing whatever earlier forces gave, except while dashing.
    /// </summary>
    public void Move()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");

        // 특정 임계값 아래의 입력은 무시
        if (Mathf.Abs(horizontal) < 0.1f)
        {
            horizontal = 0;
        }
        if (Mathf.Abs(vertical) < 0.1f)
        {
            vertical = 0;
        }

        Vector3 movement = new Vector3(horizontal, 0.0f, vertical);

        float lerpt = Mathf.Clamp01(Now_state.speed / 9);
        float smooth = Mathf.Lerp(Now_state.speed, 9, lerpt);


        if (!dash)
            playerrid.linearVelocity = movement * smooth;



        if (!dash)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton1))
            {
                if (dashcount > 0)
                {
                    StartCoroutine(dashstart(movement.normalized));
                }
            }
        }
        


        // The store or a camera move stops footsteps and clears inputstart, which feeds the Run
        // and Runcheck animator values.
        if (storemanager.Instance.gameObject.activeSelf || Camera.main.GetComponent<CameraManager>().cameraGo)
        {
            GetComponent<AudioSource>().Stop();
            inputstart = false;
        }
        anim.SetBool("Run", inputstart);

        if (horizontal != 0 || vertical != 0)
        {
            if (!inputstart)
            {
                GetComponent<AudioSource>().Play();
                inputstart = true;
            }
        }
        else
        {
            GetComponent<AudioSource>().Stop();
            anim.SetBool("Run", false);
            inputstart = false;

        }
    }



    /// <summary>
    /// Eases toward the raw input direction by 10 × deltaTime per frame, only while neither
    /// attacking nor dashing.
    /// </summary>
    public void Rot()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");
        Vector3 movement = new Vector3(horizontal, 0.0f, vertical);
        if (horizontal != 0 || vertical != 0)
        {
            if (!attackstart && !dash)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(movement), Time.deltaTime * 10f);

            }
        }
    }
}
