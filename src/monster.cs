/*
 * Drives one enemy unit in a Unity scene. Each frame, Update looks for a target in range and walks
 * toward a goal chosen by T_state. Once stopped, it counts attack_speed up past
 * Now_state.attackcool and then runs attack_Co for a melee hitbox or a projectile. Stats live in
 * Now_state, which Statesetting rebuilds from Default_state plus timed additive (plusstates) and
 * multiplicative (xstates) buffs that bufftimeManager expires each frame. Hits enter through
 * OnTriggerEnter, the Stay loop or dot, and damage_Calculate starts damage_CalculateCo to apply
 * them; at zero HP, Die runs once, switches to a ragdoll and schedules destruction, and OnDestroy
 * may then spawn an explosion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Needs GameManager.Instance and ItemManager.Instance ready before Start, and expects the first
/// child to hold the Animator and the ragdoll bones.
/// </summary>
public class monster : MonoBehaviour
{
    /// <summary>
    /// When true, damage_CalculateCo and dot skip all damage, and a running damage-over-time stops
    /// at its next tick.
    /// </summary>
    public bool Mujua;
    /// <summary>
    /// Shown on every living frame exactly while thisnotfating is true, and hidden in Die if
    /// present.
    /// </summary>
    public GameObject shildeff;
    public GameObject Sign;
    /// <summary>
    /// Makes a ranged attack fire three projectiles spread 35 degrees apart instead of one aimed
    /// shot.
    /// </summary>
    public bool tenmob_three;
    /// <summary>
    /// Boss units always chase the player, skip hit animations and knock-back, use a 10% Crusher
    /// threshold instead of 30%, are not moved by the wall timer in OnCollisionStay, and have a
    /// Sign child looked up and hidden in Start.
    /// </summary>
    public bool boss;
    /// <summary>
    /// Each adds a further 1.2x damage multiplier, so both together give 1.44x.
    /// </summary>
    public bool Weakness_Attack, Weakness_Attack_two;
    /// <summary>
    /// Makes ActivateRagdoll throw the root rigidbody with impulse force and torque instead of
    /// enabling the child ragdoll bones.
    /// </summary>
    public bool notregdoll;
    /// <summary>
    /// When true, faintingStart does nothing, the shield effect shows, and hit animation, stagger
    /// and knock-back are skipped.
    /// </summary>
    public bool thisnotfating;
    /// <summary>
    /// When set, a 유닛 attacker touching a stops trigger hides its third child object.
    /// </summary>
    public bool three_mob1;
    /// <summary>
    /// Changes death to a very gentle ragdoll, shows Sign and destroys the unit after one second
    /// instead of two.
    /// </summary>
    public bool thisseven;
    /// <summary>
    /// T_state picks where the unit walks when not stopped; A_state picks the range-check branch in
    /// Update and decides whether a stops trigger also retargets the structure.
    /// </summary>
    public targetstate T_state, A_state;
    /// <summary>
    /// While true, Update runs only the stun countdown, and damage taken is doubled if
    /// OtherworldCheck holds.
    /// </summary>
    public bool fainting;
    public bool thisRegDoll;
    /// <summary>
    /// Set in Start when Now_state.dis exceeds 1; switches attack_Co to its ranged branch.
    /// </summary>
    public bool thisLongAttack;
    /// <summary>
    /// Seconds accumulated toward the next attack, not a rate; attack_Co resets it to 0 and an
    /// attack starts once it exceeds Now_state.attackcool.
    /// </summary>
    public float attack_speed;
    /// <summary>
    /// Default_state is the base stat block; Now_state is the working copy rebuilt by Statesetting
    /// and read everywhere else.
    /// </summary>
    public state Default_state, Now_state;
    /// <summary>
    /// Current health, lowered by each hit; Now_state.hp serves as the maximum in the Crusher ratio
    /// and the SOJ bonus.
    /// </summary>
    public float HP;
    public GameObject ring;
    /// <summary>
    /// Active additive buffs; each entry is a private copy whose bufftime counts up to bufftimeMax.
    /// </summary>
    public List<plusstate> plusstates;
    /// <summary>
    /// Active multiplicative buffs, aged and expired the same way as plusstates.
    /// </summary>
    public List<Xstate> xstates;
    protected Rigidbody rb;
    public castle castle;
    /// <summary>
    /// True while the unit stands still to attack; Update then feeds the attack timer instead of
    /// moving.
    /// </summary>
    public bool stop;
    /// <summary>
    /// Set in Start when the synergy team 이계인 is checked; adds one second to stuns when
    /// Item_Otherworld is on and doubles damage taken while stunned.
    /// </summary>
    bool OtherworldCheck;
    /// <summary>
    /// Makes Die run only once and stops Update logic and further damage once set.
    /// </summary>
    public bool die;
    /// <summary>
    /// Ghouls award 300 gold, are destroyed at once in Die, and explode on destroy with blue
    /// particles.
    /// </summary>
    public bool ghoul;
    public Animator anim;
    public GameObject attackpre;
    public GameObject longsign;
    public GameObject Fainting_Star;


    /// <summary>
    /// Current attack target, set by the range checks in Update or by a stops trigger; null when
    /// nothing is in range.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Walk goal for 유닛 movement, re-rolled every three seconds by targetunit.
    /// </summary>
    public GameObject find_targetunit;
    /// <summary>
    /// True for the whole of attack_Co; blocks target search, movement and the attack timer.
    /// </summary>
    protected bool nowattack;
    /// <summary>
    /// Raised and cleared inside the synchronous part of damage_CalculateCo; OnTriggerEnter and
    /// movement check it.
    /// </summary>
    public bool hit;
    /// <summary>
    /// Seconds into the current stun; the stun ends once this passes faintingtimeMax.
    /// </summary>
    protected float faintingtime;
    public float faintingtimeMax;
    /// <summary>
    /// After a target is chosen, targetFind keeps the unit turned toward it for targetFindtimeMax
    /// seconds before the search may run again.
    /// </summary>
    public float targetFindtimeMax = 1f;
    protected bool targetFind;
    public float targetFindtime;
    /// <summary>
    /// Limit the two secretly_alter bonuses to the first hit this unit takes.
    /// </summary>
    bool firstattack, firstattack_two;
    /// <summary>
    /// Last spawned hit effect; a new one spawns only when this compares null, as it does once
    /// Unity destroys that object.
    /// </summary>
    GameObject hiteff;
    /// <summary>
    /// Set by backhitval 0.6 seconds after each damage application.
    /// </summary>
    public bool backhit;



    /// <summary>
    /// While true, Update stops writing velocity, so the zeroed velocity of a stagger holds.
    /// </summary>
    bool nuback;
    /// <summary>
    /// True while inside a stops trigger; suppresses the range search in Update.
    /// </summary>
    bool touchstop;
    /// <summary>
    /// Seconds spent touching walls, summed over trigger and collision contacts; past 5 the unit is
    /// moved to the door.
    /// </summary>
    float backpostime;
    /// <summary>
    /// Force given to the single aimed projectile of a ranged attack.
    /// </summary>
    public float attackfoace = 200;

    /// <summary>
    /// Rigidbodies under the first child, cached in Awake and switched between kinematic and
    /// simulated by SetRagdollState.
    /// </summary>
    Rigidbody[] ragdollRigidbodies;

    /// <summary>
    /// deathBoom units spawn deathBoompre in OnDestroy with boomdamage, which Die sets to 20% of
    /// the player's attack.
    /// </summary>
    public bool deathBoom;
    public GameObject deathBoompre;
    public float boomdamage;
    /// <summary>
    /// Optional object hidden when the unit dies.
    /// </summary>
    public GameObject dieoffobj;

    /// <summary>
    /// Stay damage loops in the order they were started; Stay_damage_CalculateCo_Stop removes from
    /// the front.
    /// </summary>
    public List<IEnumerator> runningCoroutine = new List<IEnumerator>();

    /// <summary>
    /// Rebuilds Now_state from scratch so buffs never compound. Additive buffs come first, then
    /// multipliers, and any factor of zero or below counts as 1. Example: base speed 2 with a +1
    /// buff and a x1.5 buff gives (2 + 1) * 1.5 = 4.5. Bosses also retarget the player here.
    /// </summary>
    public void Statesetting()
    {

        // Deep copy, so the buff arithmetic below never writes into Default_state.
        Now_state = Default_state.Deepcopy();

        if (plusstates.Count > 0)
        {
            for (int count = 0; count < plusstates.Count; count++)
            {
                Now_state.hp += plusstates[count].state.hp;
                Now_state.attackcool += plusstates[count].state.attackcool;
                Now_state.attackdamage += plusstates[count].state.attackdamage;
                Now_state.criper += plusstates[count].state.criper;
                Now_state.cridamage += plusstates[count].state.cridamage;
                Now_state.speed += plusstates[count].state.speed;
                Now_state.mana += plusstates[count].state.mana;
                Now_state.dis += plusstates[count].state.dis;
            }
        }

        if (xstates.Count > 0)
        {
            for (int count = 0; count < xstates.Count; count++)
            {
                // Multipliers apply only after every addition, so a multiplier also scales the
                // added amounts.
                Now_state.hp *= xstates[count].state.hp > 0 ? xstates[count].state.hp : 1;
                Now_state.attackcool *= xstates[count].state.attackcool > 0 ? xstates[count].state.attackcool : 1;
                Now_state.attackdamage *= xstates[count].state.attackdamage > 0 ? xstates[count].state.attackdamage : 1;
                Now_state.criper *= xstates[count].state.criper > 0 ? xstates[count].state.criper : 1;
                Now_state.cridamage *= xstates[count].state.cridamage > 0 ? xstates[count].state.cridamage : 1;
                Now_state.speed *= xstates[count].state.speed > 0 ? xstates[count].state.speed : 1;
                Now_state.mana *= xstates[count].state.mana > 0 ? xstates[count].state.mana : 1;
                Now_state.dis *= xstates[count].state.dis > 0 ? xstates[count].state.dis : 1;

            }
        }

        if (boss)
        {
            target = GameManager.Instance.player.transform;
        }

    }

    /// <summary>
    /// Called once per living frame from Update. Ages every buff by the frame time; when one passes
    /// bufftimeMax, its effect object is destroyed, the buff is removed and stats are rebuilt right
    /// away.
    /// </summary>
    public void bufftimeManager()
    {
        if (plusstates.Count > 0)
        {
            // Runs backwards so removing the current entry does not shift entries still to be
            // visited.
            for (int count = plusstates.Count - 1; count >= 0; count--)
            {
                plusstates[count].bufftime += Time.deltaTime;
                if (plusstates[count].bufftime > plusstates[count].bufftimeMax)
                {
                    plusstates[count].bufftime = 0;
                    Destroy(plusstates[count].buffeff);
                    plusstates.Remove(plusstates[count]);

                    Statesetting();
                }
            }
        }

        if (xstates.Count > 0)
        {
            for (int count = xstates.Count - 1; count >= 0; count--)
            {
                xstates[count].bufftime += Time.deltaTime;
                if (xstates[count].bufftime > xstates[count].bufftimeMax)
                {
                    xstates[count].bufftime = 0;
                    Destroy(xstates[count].buffeff);
                    xstates.Remove(xstates[count]);

                    Statesetting();
                }
            }
        }

    }

    /// <summary>
    /// Applies a timed buff of either kind. If a buff with the same buffname is already present,
    /// only its timer is reset, so reapplying refreshes the duration instead of stacking. A new
    /// buff is deep-copied before adding, so the caller's template is never aged or removed. Stats
    /// are rebuilt at the end in every case.
    /// </summary>
    public void buff(plusstate plusstate = null, Xstate xstate = null)
    {
        if (plusstate != null)
        {
            if (plusstates.Find(f => f.buffname == plusstate.buffname) != null)
            {
                plusstates.Find(f => f.buffname == plusstate.buffname).bufftime = 0;
            }
            else
            {
                plusstate copy = plusstate.Deepcopy();
                plusstates.Add(copy);
                if (copy.buffeff != null)
                {
                    // The copy gets its own instance of the template's effect, parented to this
                    // monster so it follows the unit until bufftimeManager destroys it.
                    copy.buffeff = Instantiate(plusstate.buffeff, transform);
                }
            }
        }


        if (xstate != null)
        {
            if (xstates.Find(f => f.buffname == xstate.buffname) != null)
            {
                xstates.Find(f => f.buffname == xstate.buffname).bufftime = 0;
            }
            else
            {
                Xstate copy = xstate.Deepcopy();
                xstates.Add(copy);
                if (copy.buffeff != null)
                {
                    copy.buffeff = Instantiate(xstate.buffeff, transform);
                }
            }

        }
        Statesetting();
    }


    /// <summary>
    /// Stuns for FtimeMax seconds unless thisnotfating is set. A new stun replaces a running one
    /// only if it lasts longer than what remains: with max 3 and 2 elapsed (1 left), a 1.5 s stun
    /// restarts the timer at 1.5, while a 0.5 s stun is ignored. Either way, velocity is zeroed and
    /// a star effect is spawned.
    /// </summary>
    public void faintingStart(float FtimeMax)
    {
        if (!thisnotfating)
        {
            // The bonus second is added before the comparison below, so it also counts when
            // deciding whether to replace a running stun.
            if (OtherworldCheck && GameManager.Instance.Item_Otherworld)
            {
                FtimeMax += 1;
            }

            if (fainting)
            {
                if (FtimeMax > faintingtimeMax - faintingtime)
                {
                    faintingtimeMax = FtimeMax;
                    faintingtime = 0;
                }
            }
            else
            {
                faintingtimeMax = FtimeMax;
                faintingtime = 0;
                fainting = true;
            }
            rb.linearVelocity = Vector3.zero;
            Fainting_Star.SetActive(true);
            Instantiate(GameManager.Instance.starpre, transform.position, transform.rotation);
        }

    }

    // Start is called before the first frame update
    protected virtual void Start()
    {

        rb = GetComponent<Rigidbody>();
        // Ragdoll bones start kinematic with colliders off, so only the root body moves; Awake has
        // already cached them.
        SetRagdollState(false);
        castle = GameManager.Instance.castle.GetComponent<castle>();
        anim = transform.GetChild(0).GetComponent<Animator>();
        anim.SetBool("Run", true);
        // Starting below zero delays the first attack by one extra second beyond attackcool.
        attack_speed = -1;

        if (boss)
        {
            Sign = transform.Find("Sign").gameObject;
            Sign.SetActive(false);
        }

        // OtherworldCheck is set if any checked synergy entry belongs to team 이계인.
        foreach (synergyteam synergyteam in GameManager.Instance.synergyteams)
        {
            if (synergyteam.team == team.이계인 && synergyteam.check)
            {
                OtherworldCheck = true;
            }
        }

        // Items tagged enemy_spawn act on this unit before the ranged flag below is derived from
        // Now_state.dis, so they can change that outcome.
        foreach (item haveitem in ItemManager.Instance.haveitems)
        {
            if (haveitem.situation == situation.enemy_spawn)
            {
                ItemManager.Instance.itemPower(haveitem, situation.enemy_spawn, null, this);
            }
        }

        // Any reach over 1 counts as ranged.
        if (Now_state.dis > 1)
        {
            thisLongAttack = true;
        }
        // Units scaled above 1 on x get doubled mass, so the same knock-back force moves them half
        // as fast.
        if (transform.localScale.x > 1)
        {
            rb.mass *= 2;
        }
        // 유닛-tracking units start with the player as their goal and then pick a new goal every
        // three seconds.
        if (T_state == targetstate.유닛)
        {
            find_targetunit = GameManager.Instance.player.gameObject;

            StartCoroutine(targetunit());

        }

        // Materials are instantiated per unit so changes to one warning sign do not reach others
        // sharing the asset. A Longsign found by name has two children; a pre-assigned longsign is
        // treated as three groups of two, each taking copies of the top-level first and second
        // children's materials.
        if (thisLongAttack && transform.Find("Longsign") != null)
        {
            if (longsign == null)
            {
                longsign = transform.Find("Longsign").gameObject;


                longsign.transform.GetChild(0).GetComponent<MeshRenderer>().material =
                    Instantiate(longsign.transform.GetChild(0).GetComponent<MeshRenderer>().material);
                longsign.transform.GetChild(1).GetComponent<MeshRenderer>().material =
                    Instantiate(longsign.transform.GetChild(1).GetComponent<MeshRenderer>().material);
            }
            else
            {
                longsign.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material =
                    Instantiate(longsign.transform.GetChild(0).GetComponent<MeshRenderer>().material);
                longsign.transform.GetChild(0).GetChild(1).GetComponent<MeshRenderer>().material =
                    Instantiate(longsign.transform.GetChild(1).GetComponent<MeshRenderer>().material);
                longsign.transform.GetChild(1).GetChild(0).GetComponent<MeshRenderer>().material =
                    Instantiate(longsign.transform.GetChild(0).GetComponent<MeshRenderer>().material);
                longsign.transform.GetChild(1).GetChild(1).GetComponent<MeshRenderer>().material =
                    Instantiate(longsign.transform.GetChild(1).GetComponent<MeshRenderer>().material);
                longsign.transform.GetChild(2).GetChild(0).GetComponent<MeshRenderer>().material =
                    Instantiate(longsign.transform.GetChild(0).GetComponent<MeshRenderer>().material);
                longsign.transform.GetChild(2).GetChild(1).GetComponent<MeshRenderer>().material =
                    Instantiate(longsign.transform.GetChild(1).GetComponent<MeshRenderer>().material);
            }
        }

    }

    /// <summary>
    /// Endless loop started from Start. Every three seconds it picks a random unit from
    /// nowunits_Pre as the walk goal, or the player if none exist, and clears stop so movement
    /// resumes. Random.Range with ints excludes the upper bound, so the index stays valid.
    /// </summary>
    public IEnumerator targetunit()
    {
        while (true)
        {
            if (GameManager.Instance.nowunits_Pre.Count > 0)
                find_targetunit = GameManager.Instance.nowunits_Pre[Random.Range(0, GameManager.Instance.nowunits_Pre.Count)].gameObject;
            else
                find_targetunit = GameManager.Instance.player.gameObject;
            stop = false;
            yield return new WaitForSeconds(3);
        }

    }

    // Update is called once per frame
    protected virtual void Update()
    {
        // The target lock runs even while dead or stunned, keeping the unit facing target until
        // the timer ends.
        if (targetFind)
        {
            targetFindtime += Time.deltaTime;
            transform.LookAt(target);
            if (targetFindtime >= targetFindtimeMax)
            {
                targetFindtime = 0;
                targetFind = false;
            }
        }

        if (!die)
        {
            shildeff.SetActive(thisnotfating);
            // Structure to attack: the castle, or wallbreak while wallbreak is inactive.
            GameObject attacktarget = castle.gameObject;
            if (!GameManager.Instance.wallbreak.activeSelf)
                attacktarget = GameManager.Instance.wallbreak;
            if (!fainting)
            {
                #region findTarget 
                // Search only when idle: not attacking, not held by a stops trigger and not
                // already locked on.
                if (!nowattack && !touchstop && !targetFind)
                    switch (A_state)
                    {
                        case targetstate.플레이어:
                            // The player has priority over the structure; either match sets stop
                            // so Update begins the attack timer.
                            if (Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) <= Now_state.dis)
                            {
                                transform.LookAt(target);
                                targetFind = true;
                                stop = true;
                                anim.SetBool("Run", false);
                                target = GameManager.Instance.player.transform;
                            }
                            else if (Vector3.Distance(attacktarget.transform.position, transform.position) <= Now_state.dis)
                            {
                                targetFind = true;
                                transform.LookAt(target);
                                stop = true;
                                anim.SetBool("Run", false);
                                target = attacktarget.transform;
                            }
                            else
                            {
                                stop = false;
                                target = null;
                            }
                            break;

                        // Same checks and priority as the 플레이어 case.
                        case targetstate.유닛:
                            if (Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) <= Now_state.dis)
                            {
                                transform.LookAt(target);
                                targetFind = true;
                                stop = true;
                                anim.SetBool("Run", false);
                                target = GameManager.Instance.player.transform;

                            }
                            else if (Vector3.Distance(attacktarget.transform.position, transform.position) <= Now_state.dis)
                            {
                                targetFind = true;
                                transform.LookAt(target);
                                stop = true;
                                anim.SetBool("Run", false);
                                target = attacktarget.transform;
                            }
                            else
                            {
                                stop = false;
                                target = null;
                            }
                            break;
                    }





                #endregion

                // Moving branch, which runs only when the unit is not stopped, not being hit and
                // not attacking.
                if (!stop && !hit && !nowattack)
                {
                    if (!boss)
                        switch (T_state)
                        {
                            case targetstate.문:
                                // 문 units face a fixed world heading instead of turning toward a
                                // target.
                                transform.rotation = Quaternion.Euler(0, -135, 0);
                                break;
                            case targetstate.플레이어:
                                transform.LookAt(GameManager.Instance.player.transform);
                                break;
                            case targetstate.유닛:
                                // Within 0.2 units of the goal, or with no goal at all, the unit
                                // stops instead of turning in place.
                                if (find_targetunit != null && Vector3.Distance(find_targetunit.transform.position, transform.position) >= 0.2f)
                                {
                                    transform.LookAt(find_targetunit.transform.position);
                                }
                                else
                                {
                                    stop = true;
                                }
                                break;
                        }
                    else
                    {

                        // Bosses ignore T_state and always head for the player.
                        transform.LookAt(GameManager.Instance.player.transform.position);
                        rb.linearVelocity = transform.forward * Now_state.speed;
                    }
                    // Skipped during a stagger so the zeroed velocity holds.
                    if (!nuback)
                        rb.linearVelocity = transform.forward * Now_state.speed;
                    anim.SetBool("Run", true);
                }
                else if (stop)
                {
                    // The timer runs only between attacks, so the reset to 0 in attack_Co starts
                    // the next wait.
                    if (!nowattack)
                    {
                        attack_speed += Time.deltaTime;
                        rb.linearVelocity = Vector3.zero;

                    }
                    // attack_Co sets nowattack and resets the timer before its first yield, so
                    // this starts at most one attack per cooldown.
                    if (attack_speed > Now_state.attackcool)
                    {
                        StartCoroutine(attack_Co());

                    }


                }
            }
            else
            {
                // Stunned: stand still and count down; the star is hidden once the time passes
                // faintingtimeMax.
                anim.SetBool("Run", false);
                faintingtime += Time.deltaTime;
                if (faintingtime > faintingtimeMax)
                {
                    Fainting_Star.SetActive(false);
                    fainting = false;
                }

            }
            // Buffs age only while the unit is alive.
            bufftimeManager();
        }


    }



    /// <summary>
    /// Performs one attack. A random blend value picks the animation variant. Melee enables the
    /// attackpre hitbox for 0.1 s with the current damage. Ranged shows longsign for 0.3 s as a
    /// warning, then fires at target, or fires three shots at -35, 0 and +35 degrees for
    /// tenmob_three. A further 0.3 s recovery keeps nowattack set.
    /// </summary>
    public virtual IEnumerator attack_Co()
    {
        nowattack = true;
        attack_speed = 0;

        float randattack = Random.value;
        anim.SetFloat("AttackRandom", randattack);
        anim.SetTrigger("Attack");
        if (!thisLongAttack)
        {
            attackpre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            attackpre.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            if (attackpre != null)
                attackpre.SetActive(false);
        }
        else
        {
            longsign.SetActive(true);
            // With no target, the unit aims at itself and the direction computed below is zero.
            if (target == null)
            {
                target = transform;
            }
            transform.LookAt(target);
            yield return new WaitForSeconds(0.3f);
            longsign.SetActive(false);
            // The direction is taken after the warning, so a moving target is aimed at where it
            // stands when the shot fires.
            Vector3 targetdir = target.position - transform.position;
            if (!tenmob_three)
            {
                GameObject longattakpre = Instantiate(attackpre, transform.position + new Vector3(0, 1, 0), Quaternion.LookRotation(targetdir));
                longattakpre.GetComponent<Rigidbody>().AddForce(targetdir.normalized * attackfoace);
                longattakpre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            }
            else
            {
                // i = -1, 0, 1 gives yaw offsets of -35, 0 and 35 degrees from the current facing,
                // each shot pushed with a fixed force of 700.
                for (int i = -1; i < 2; i++)
                {
                    GameObject longattakpre = Instantiate(attackpre, transform.position + new Vector3(0, 1, 0), transform.rotation * Quaternion.Euler(0, 35 * i, 0));
                    Debug.Log(longattakpre.transform.forward);
                    longattakpre.GetComponent<Rigidbody>().AddForce(longattakpre.transform.forward * 700);
                    longattakpre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
                }

            }

        }

        yield return new WaitForSeconds(0.3f);
        nowattack = false;
    }
    /// <summary>
    /// Applies one hit unless the unit is dead or Mujua. Multipliers run in a fixed order:
    /// first-hit 1.3x, stunned-Otherworld 2x, 1.2x per weakness, and a player crit scaled by
    /// cridamage percent; then a first-hit bonus of 10% of current HP is added. Example: 100 damage
    /// with both weaknesses and a 150 crit gives 100 * 1.44 * 1.5 = 216.
    /// </summary>
    public IEnumerator damage_CalculateCo(GameObject damageobj, float damage, bool playerhit = false, bool nothiteff = false, bool Crusher = false)
    {
        if (!die)
        {
            if (!Mujua)
            {
                hit = true;
                if (GameManager.Instance.secretly_alterOn && !firstattack)
                {
                    damage *= 1.3f;
                    firstattack = true;
                }

                if (fainting && OtherworldCheck)
                {
                    damage *= 2f;
                }

                if (Weakness_Attack)
                {
                    damage *= 1.2f;
                }
                if (Weakness_Attack_two)
                {

                    damage *= 1.2f;
                }
                if (playerhit)
                {
                    GameManager.Instance.cameraShake_player();
                    if (Random.value * 100 <= GameManager.Instance.player.Now_state.criper)
                    {
                        // cridamage is a percentage, so 150 means 1.5x.
                        damage *= GameManager.Instance.player.Now_state.cridamage * 0.01f;
                    }

                }

                if (GameManager.Instance.secretly_alterOn_two && !firstattack_two)
                {
                    // Added after all multipliers, so this bonus is never scaled.
                    damage += HP * 0.1f;
                    firstattack_two = true;
                }
                bool crusherB = false;
                if (Crusher)
                {
                    // Crusher executes when the HP left after the hit, floored at 0, falls below
                    // 30% of max (10% for bosses). Example: max 100, HP 40 and damage 15 leave 25,
                    // a ratio of 0.25 < 0.3, so damage becomes 9999999.
                    float hpratio = (HP - damage < 0 ? 0 : HP - damage) / Now_state.hp;
                    if (hpratio < (boss ? 0.1f : 0.3f))
                    {
                        damage = 9999999;
                        crusherB = true;

                    }
                }

                HP -= damage;
                // The string must match the method name backhitval for Invoke to find it.
                Invoke("backhitval", 0.6f);
                if (!crusherB)
                {
                    // A normal hit shows its number; an execution shows text and an effect
                    // instead.
                    GameManager.Instance.dn.Spawn(this.transform.position, damage);
                }
                else
                {
                    GameManager.Instance.dn.Spawn(this.transform.position, "Smash!!");
                    Instantiate(GameManager.Instance.crushereff, this.transform.position, this.transform.rotation);
                }


                // The hit effect faces away from the source; with no source, the monster's own
                // position is used as the direction.
                Vector3 getback = this.gameObject.transform.position;
                if (damageobj != null)
                    getback = this.transform.position - damageobj.transform.position;
                if (!nothiteff)
                {
                    if (hiteff == null)
                    {
                        hiteff = Instantiate(GameManager.Instance.hiteff, this.transform.position, Quaternion.LookRotation(getback));
                    }

                }
                hit = false;
                // Death takes priority. A player hit that does not kill a non-boss starts a
                // stagger: after 0.08 s the animation freezes and movement is locked, 0.2 s later
                // the animation resumes, and after another 0.2 s the lock is released.
                if (HP <= 0)
                {
                    Die();
                }
                else if (playerhit)
                {
                    if (!boss && !thisnotfating)
                        anim.SetTrigger("hit");
                    yield return new WaitForSeconds(0.08f);
                    if (!boss && !thisnotfating)
                    {
                        anim.speed = 0;
                        nuback = true;
                    }
                    rb.linearVelocity = Vector3.zero;
                    yield return new WaitForSeconds(0.2f);
                    if (!boss && !thisnotfating)
                    {
                        anim.speed = 1;
                    }
                    yield return new WaitForSeconds(0.2f);
                    if (!boss && !thisnotfating)
                    {
                        nuback = false;
                    }
                }
            }
        }
    }
    public void backhitval()
    {
        backhit = true;
    }

    /// <summary>
    /// Pushes non-boss units by fwd * add, then cancels all velocity 0.2 s later so the push is a
    /// short burst.
    /// </summary>
    public IEnumerator nuckback(Vector3 fwd, float add)
    {
        if (!boss)
        {

            rb.AddForce(fwd * add);

            yield return new WaitForSeconds(0.2f);

            rb.linearVelocity = Vector3.zero;
        }

    }
    /// <summary>
    /// Starts a damage-over-time run unless the unit is dead or Mujua; dotDamage_Calulate does the
    /// ticking.
    /// </summary>
    public void dot(float damage, int dottime, GameObject hiteff)
    {

        if (!die)
        {
            if (!Mujua)
                StartCoroutine(dotDamage_Calulate(damage, dottime, hiteff));
        }
    }

    /// <summary>
    /// Deals up to five ticks one second apart, re-checking die and Mujua before each. Ticks use
    /// the stun and weakness multipliers but no crit or first-hit bonuses, and Crusher here uses a
    /// flat 10% threshold for every unit. Each tick spawns the given effect, and the run stops
    /// after a killing tick.
    /// </summary>
    public IEnumerator dotDamage_Calulate(float damage, int dottime, GameObject hiteff, bool Crusher = false)
    {
        for (int j = 0; j < 5; j++)
        {
            if (die || Mujua)
            {
                break;
            }
            float tickdamage = damage;
            if (fainting && OtherworldCheck)
            {
                tickdamage *= 2f;
            }

            if (Weakness_Attack)
            {
                tickdamage *= 1.2f;
            }
            if (Weakness_Attack_two)
            {

                tickdamage *= 1.2f;
            }
            if (Crusher)
            {
                float hpratio = (HP - tickdamage < 0 ? 0 : HP - tickdamage) / Now_state.hp;
                if (hpratio < 0.1f)
                {
                    tickdamage = 9999999;
                }
            }

            HP -= tickdamage;
            Invoke("backhitval", 0.6f);
            GameManager.Instance.dn.Spawn(this.transform.position, tickdamage);
            Instantiate(hiteff, this.transform.position, Quaternion.identity);
            if (HP <= 0)
            {
                Die();
                break;
            }
            yield return new WaitForSeconds(1f);
        }


    }


    /// <summary>
    /// Returns whether the hit is expected to kill. It works on a copy of the damage without
    /// touching HP or the first-hit flags, then starts damage_CalculateCo to apply the hit. It
    /// draws its own crit roll, independent of the one in the coroutine.
    /// </summary>
    public bool damage_Calculate(GameObject damageobj, float damage, bool playerhit = false, bool nothiteff = false, bool Crusher = false)
    {
        float cal = damage;

        {


            if (GameManager.Instance.secretly_alterOn && !firstattack)
            {
                cal *= 1.3f;
            }

            if (fainting && OtherworldCheck)
            {
                cal *= 2f;
            }

            if (Weakness_Attack)
            {
                cal *= 1.2f;
            }
            if (Weakness_Attack_two)
            {

                cal *= 1.2f;
            }
            if (playerhit && Random.value * 100 <= GameManager.Instance.player.Now_state.criper)
            {
                cal *= GameManager.Instance.player.Now_state.cridamage * 0.01f;

            }
            if (GameManager.Instance.secretly_alterOn_two && !firstattack_two)
            {
                cal += HP * 0.1f;
            }

            if (Crusher)
            {
                float hpratio = (HP - cal < 0 ? 0 : HP - cal) / Now_state.hp;
                if (hpratio < (boss ? 0.1f : 0.3f))
                {
                    cal = 9999999;
                }
            }
        }

        float val = HP - cal;
        // The raw damage is passed because the coroutine redoes every multiplier itself.
        // StartCoroutine runs it up to its first yield at once, so HP is already lowered when this
        // method returns.
        StartCoroutine(damage_CalculateCo(damageobj, damage, playerhit, nothiteff, Crusher));


        if (val <= 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Registers the loop in runningCoroutine before starting it, so the stop method can find it
    /// later.
    /// </summary>
    public void Stay_damage_CalculateCo_Start(GameObject damageobj, float damage, bool playerhit = false)
    {
        runningCoroutine.Add(Stay_damage_CalculateCo(damageobj, damage, playerhit));
        StartCoroutine(runningCoroutine.Last());

    }
    /// <summary>
    /// Applies damage_Calculate once a second; nothing inside ends the loop.
    /// </summary>
    public IEnumerator Stay_damage_CalculateCo(GameObject damageobj, float damage, bool playerhit = false)
    {
        while (true)
        {
            damage_Calculate(damageobj, damage, playerhit);
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Stops and removes the oldest registered loop. Needs at least one registered, as First throws
    /// on an empty list.
    /// </summary>
    public void Stay_damage_CalculateCo_Stop()
    {
        StopCoroutine(runningCoroutine.First());
        runningCoroutine.Remove(runningCoroutine.First());
    }
    /// <summary>
    /// A player attack deals its Damage value, plus 1% of max HP when the player's SOJ flag is on,
    /// as a player hit. Knock-back strength starts at 1000, and each attack-situation item may
    /// replace it through the value itemPower returns. A non-boss unit without thisnotfating is
    /// then pushed straight away from the player.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {





        if (other.CompareTag("Player_Attack") && !hit)
        {
            damage_Calculate(other.gameObject, other.GetComponent<Damage>().damage + (GameManager.Instance.player.SOJ ? Now_state.hp * 0.01f : 0), true);


            Vector3 vector = this.transform.position - GameManager.Instance.player.transform.position;
            float scale = 1000;

            foreach (item haveitem in ItemManager.Instance.haveitems)
            {
                if (haveitem.situation == situation.attack)
                {
                    scale = ItemManager.Instance.itemPower(haveitem, situation.attack, null, this, scale);
                }
            }
            if (!boss && !thisnotfating)
            {

                rb.linearVelocity = Vector3.zero;
                rb.AddForce(vector.normalized * (scale));
            }

        }
    }


    /// <summary>
    /// A stops trigger halts the unit on every physics step it overlaps, and 유닛 attackers also
    /// retarget the structure. A Wall trigger adds to the shared wall timer; after 5 s in total,
    /// the unit is moved to the door.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("stops"))
        {
            if (A_state == targetstate.유닛)
            {
                GameObject attacktarget = castle.gameObject;
                if (!GameManager.Instance.wallbreak.activeSelf)
                    attacktarget = GameManager.Instance.wallbreak;

                stop = true;

                anim.SetBool("Run", false);

                target = attacktarget.transform;
                if (three_mob1)
                {
                    transform.GetChild(2).gameObject.SetActive(false);
                }
            }
            anim.SetBool("Run", false);
            stop = true;
            touchstop = true;
        }

        if (other.CompareTag("Wall"))
        {
            backpostime += Time.deltaTime;
            if (backpostime > 5)
            {
                transform.position = GameManager.Instance.door.gameObject.transform.position;
            }
        }
    }
    /// <summary>
    /// Leaving the stops trigger lets movement and target search resume.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("stops"))
        {
            stop = false;
            touchstop = false;
        }
    }
    /// <summary>
    /// Same wall timer as the trigger case, but here bosses are never moved.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.CompareTag("Wall"))
        {
            backpostime += Time.deltaTime;
            if (!boss && backpostime > 5)
            {
                transform.position = GameManager.Instance.door.gameObject.transform.position;
            }
        }

    }


    /// <summary>
    /// Caches the ragdoll bodies before Start passes them to SetRagdollState.
    /// </summary>
    void Awake()
    {
        ragdollRigidbodies = transform.GetChild(0).GetComponentsInChildren<Rigidbody>();
    }

    /// <summary>
    /// Spawns a death trail on the animator object. Normally it turns on the bone ragdoll, moves
    /// the trail to the first bone and gives every bone the same velocity change. For notregdoll,
    /// it instead frees the root body's rotation and throws it with an impulse and torque of twice
    /// the vector.
    /// </summary>
    public void ActivateRagdoll(Vector3 force)
    {
        GameObject dietrail = Instantiate(GameManager.Instance.dietrail, transform.position, transform.rotation);
        dietrail.transform.SetParent(anim.transform);
        if (!notregdoll)
        {
            if (anim != null)
            {
                anim.enabled = false;
            }
            SetRagdollState(true);
            dietrail.transform.SetParent(ragdollRigidbodies[0].transform);
            foreach (Rigidbody rigidbody in ragdollRigidbodies)
            {
                rigidbody.AddForce(force, ForceMode.VelocityChange);
            }
        }
        else
        {
            if (anim != null)
            {
                anim.enabled = false;
            }
            rb.constraints = RigidbodyConstraints.None;
            rb.AddTorque(force * 2, ForceMode.Impulse);
            rb.AddForce(force * 2, ForceMode.Impulse);
        }

    }

    /// <summary>
    /// True makes the bones simulated with colliders on; false makes them kinematic with colliders
    /// off, so they follow the animation.
    /// </summary>
    void SetRagdollState(bool state)
    {
        foreach (Rigidbody rigidbody in ragdollRigidbodies)
        {
            if (rigidbody != null)
            {
                rigidbody.isKinematic = !state;
            }
        }

        var colliders = transform.GetChild(0).GetComponentsInChildren<Collider>();
        foreach (Collider collider in colliders)
        {
            if (collider != null)
            {
                collider.enabled = state;
            }
        }
    }

    /// <summary>
    /// Runs once. Removes the unit from NowSpawnmobs, disables its collider, sets die and moves the
    /// whole hierarchy to the dead layer and tag. Ghouls then pay 300 gold and are destroyed at
    /// once. Others lower Allwavecount, refresh the counter text and ragdoll, and are destroyed
    /// after 2 s, or after 1 s for thisseven.
    /// </summary>
    public virtual void Die()
    {
        if (!die)
        {
            if (GameManager.Instance.secretly_alterOn_three)
            {
                GameManager.Instance.Goldset(5);
            }
            rb.linearVelocity = Vector3.zero;
            foreach (item haveitem in ItemManager.Instance.haveitems)
            {
                if (haveitem.situation == situation.enemy_death)
                {
                    ItemManager.Instance.itemPower(haveitem, situation.enemy_death, null, this);
                }
            }
            if (shildeff != null)
                shildeff.SetActive(false);
            ring.SetActive(false);

            Fainting_Star.SetActive(false);
            GameManager.Instance.NowSpawnmobs.Remove(this.gameObject);
            // Direction from the player to the unit, used to throw the body away from the player.
            Vector3 vec = this.transform.position - GameManager.Instance.player.transform.position;


            this.GetComponent<Collider>().enabled = false;
            // The early check above blocks re-entry; from here on, Update and incoming damage are
            // ignored.
            die = true;

            if (dieoffobj != null)
                dieoffobj.SetActive(false);

            if (charmanager.Instance != null)
                if (charmanager.Instance.myweapon == 1)
                    GameManager.Instance.player.weapon_1();
            if (GameManager.Instance.BrokenNeckWoman)
            {
                foreach (Unit unit in GameManager.Instance.nowunits_Pre)
                {
                    GameManager.Instance.ManaPlus(unit, 0.05f);
                }
            }

            ChangeLayerRecursively(this.gameObject, LayerMask.NameToLayer("dead"));

            if (ghoul)
            {
                GameManager.Instance.Goldset(300);

                deathBoompre = GameManager.Instance.deathBoompre;

                // These colour writes go to the particles of the GameManager prefab itself, so the
                // last death to set them decides the colour of every later spawn from it.
                foreach (ParticleSystem particleSystem in deathBoompre.transform.GetComponentsInChildren<ParticleSystem>())
                {
                    particleSystem.startColor = Color.blue;
                }
                boomdamage = GameManager.Instance.player.Now_state.attackdamage;
                // OnDestroy spawns the ghoul explosion as the object goes.
                Destroy(this.gameObject);
            }
            else
            {
                GameManager.Instance.Allwavecount--;


                GameManager.Instance.mobcounttext.text = " " + GameManager.Instance.Allwavecount.ToString();
                GameManager.Instance.mobcounttext.GetComponent<Febucci.UI.TextAnimator_TMP>().ShowAllCharacters(true);
                if (!thisseven)
                {
                    // Normal deaths throw the body up and away; deathBoom deaths barely move it,
                    // so the explosion spawns near the corpse.
                    if (!deathBoom)
                        ActivateRagdoll(vec.normalized * 30 + new Vector3(0, 20, 0));
                    else
                    {
                        rb.linearVelocity = Vector3.zero;
                        ActivateRagdoll(vec.normalized * 1 + new Vector3(0, 1, 0));
                        deathBoompre = GameManager.Instance.deathBoompre;
                        boomdamage = GameManager.Instance.player.Now_state.attackdamage * 0.2f;

                        foreach (ParticleSystem particleSystem in deathBoompre.transform.GetComponentsInChildren<ParticleSystem>())
                        {
                            particleSystem.startColor = Color.green;
                        }
                    }
                    Destroy(this.gameObject, 2);
                }

                if (thisseven)
                {
                    rb.linearVelocity = Vector3.zero;
                    ActivateRagdoll(vec.normalized * 0.1f + new Vector3(0, 0.05f, 0));
                    Sign.SetActive(true);
                    Destroy(this.gameObject, 1);
                }

                if (this.GetComponent<AudioSource>() != null)
                {
                    this.GetComponent<AudioSource>().Play();
                }
            }



        }
    }

    /// <summary>
    /// Spawns the death explosion for deathBoom or ghoul units. deathBoom uses the first
    /// CharacterJoint's position, where the ragdoll body actually lies, falling back to the root
    /// position. Ghouls use the root position at 1.5x this unit's scale. Die sets deathBoompre and
    /// boomdamage before the object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        CharacterJoint[] characterJoints = GetComponentsInChildren<CharacterJoint>(true);
        Vector3 pos = transform.position;
        if (characterJoints.Length != 0)
            pos = characterJoints[0].transform.position;


        if (deathBoom)
        {
            GameObject deathBoomeff = Instantiate(deathBoompre, pos, this.transform.rotation);
            deathBoomeff.GetComponent<attack_enemy>().damage = boomdamage;
        }
        if (ghoul)
        {
            GameObject deathBoomeff = Instantiate(deathBoompre, this.transform.position, this.transform.rotation);
            deathBoomeff.GetComponent<attack_enemy>().damage = boomdamage;
            deathBoomeff.transform.localScale = this.transform.localScale * 1.5f;
        }


    }


    /// <summary>
    /// Applies the layer and the dead tag to the object and every descendant, depth first.
    /// </summary>
    public void ChangeLayerRecursively(GameObject obj, int layer)
    {
        obj.layer = layer;
        obj.tag = "dead";
        foreach (Transform child in obj.transform)
        {
            ChangeLayerRecursively(child.gameObject, layer);
        }
    }

}
