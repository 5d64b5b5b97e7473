/*
 * Runs one combat unit: it builds the unit's live stats, times its attacks, fills mana toward a
 * skill, and tracks timed buffs and stun. Statesetting rebuilds Now_state from Default_state, the
 * level, both buff lists, GameManager's shared lists, items and synergies, and every buff add,
 * removal or expiry calls it again. Update advances attackcool and starts Attack_Co once the
 * cooldown is reached. Attack_Co picks a target, calls the overridable Attack or Skill, and keeps
 * attacking true through the back delay. FixedUpdate ages the buffs, and faintingStart stops
 * attacks until faintingtime passes faintingtimeMax.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Unit : MonoBehaviour
{
    /// <summary>
    /// When set, Statesetting forces the attack period to 1 after every other modifier, so no buff
    /// or item changes this unit's attack rate.
    /// </summary>
    public bool thistucan;

    /// <summary>
    /// When set, nomanacheck hides the mana bar's whole root object.
    /// </summary>
    public bool nomana;

    /// <summary>
    /// When set, Attack_Co does not turn the unit to face its target.
    /// </summary>
    public bool thisSD;

    /// <summary>
    /// This flag and the other team and job flags down to Transcendence mirror the matching synergy
    /// check values. They are written only by synergyCheck.
    /// </summary>
    public bool The_afterlife;

    public bool Dungeon;

    public bool Fantasy;

    public bool Otherworld;

    public bool Performer;

    public bool Trap;

    public bool Wilderness;

    public bool Knight;

    public bool Anomalous_phenomenon;

    public bool Curse;

    public bool Merchant;

    public bool Crusher;

    public bool Mechanic;

    public bool Warrior;

    public bool Speedster;

    public bool Transcendence;

    public GameObject Fainting_Star;

    public string Name;
    /// <summary>
    /// Start fetches this from the first child, so the animated model must be child 0.
    /// </summary>
    public Animator anim; 

    /// <summary>
    /// Start overwrites its damage, cooldown, mana, crit and range fields from the UnitManager
    /// entry whose name equals Name. Its hp and speed keep their serialized values.
    /// </summary>
    public state Default_state;

    /// <summary>
    /// Holds the computed stats that combat reads. Statesetting rebuilds it from scratch each time,
    /// so writing to it directly lasts only until the next rebuild.
    /// </summary>
    public state Now_state;
    /// <summary>
    /// criper is a percentage: a criper of 25 gives about a 25% chance, and 100 or more always
    /// returns true.
    /// </summary>
    public bool criper_C()
    {
        return Random.value <= Now_state.criper * 0.01f;
    }
    // 기본 상태 복사
    public virtual void Statesetting()
    {
        // Every rebuild starts from the Deepcopy result, so buffs are never applied twice across
        // repeated calls.
        Now_state = Default_state.Deepcopy();

        // 레벨 보정
        int ULv = 0;
        // Levels outside 0 to 2 keep ULv at 0 and get no level bonus.
        switch (US.Lv)
        {
            case 0: ULv = 0; break;
            case 1: ULv = 3; break;
            case 2: ULv = 8; break;
        }

        // The bonus multiplies the base damage: base 10 at Lv 1 gives 10 + 3×10 = 40, and at Lv 2
        // it gives 90.
        Now_state.attackdamage = Now_state.attackdamage + ULv * Now_state.attackdamage;

        //버프 리스트 처리
        if (plusstates.Count > 0)
        {
            for (int i = 0; i < plusstates.Count; i++)
            {
                // All additive sources are applied before any multiplier, so a later ×2 also
                // doubles these flat bonuses.
                Now_state.hp += plusstates[i].state.hp;

                Now_state.attackcool += plusstates[i].state.attackcool;

                Now_state.attackdamage += plusstates[i].state.attackdamage;

                Now_state.criper += plusstates[i].state.criper;

                Now_state.cridamage += plusstates[i].state.cridamage;

                Now_state.speed += plusstates[i].state.speed;

                Now_state.mana += plusstates[i].state.mana;

                Now_state.dis += plusstates[i].state.dis;
            }
        }

        // 유닛에 의한 변경 리스트 처리
        if (GameManager.Instance.allUnitstate.Count > 0)
        {
            for (int i = 0; i < GameManager.Instance.allUnitstate.Count; i++)
            {
                Now_state.hp += GameManager.Instance.allUnitstate[i].hp;

                Now_state.attackcool += GameManager.Instance.allUnitstate[i].attackcool;

                Now_state.attackdamage += GameManager.Instance.allUnitstate[i].attackdamage;

                Now_state.criper += GameManager.Instance.allUnitstate[i].criper;

                Now_state.cridamage += GameManager.Instance.allUnitstate[i].cridamage;

                Now_state.speed += GameManager.Instance.allUnitstate[i].speed;

                Now_state.mana += GameManager.Instance.allUnitstate[i].mana;

                Now_state.dis += GameManager.Instance.allUnitstate[i].dis;
            }
        }

        // 타이쿤 보정
        if (GameManager.Instance.player.PM)
        {
            // This adds half of the player's current damage when the player's PM flag is set. It
            // reads the player's Now_state, so it depends on the player's stats being computed
            // first.
            Now_state.attackdamage += GameManager.Instance.player.Now_state.attackdamage * 0.5f;
        }



        if (US.team == team.황야 && GameManager.Instance.NewItem_Wilderness)
        {
            Now_state.attackdamage += GameManager.Instance.player.Now_state.attackdamage * 2f;
        }

        //버프 리스트 처리 X
        if (xstates.Count > 0)
        {
            for (int i = 0; i < xstates.Count; i++)
            {
                // A factor of zero or below counts as 1, so a multiplicative buff only needs its
                // positive fields filled in.
                Now_state.hp *= xstates[i].state.hp > 0 ? xstates[i].state.hp : 1;

                Now_state.attackcool *= xstates[i].state.attackcool > 0 ? xstates[i].state.attackcool : 1;

                Now_state.attackdamage *= xstates[i].state.attackdamage > 0 ? xstates[i].state.attackdamage : 1;

                Now_state.criper *= xstates[i].state.criper > 0 ? xstates[i].state.criper : 1;

                Now_state.cridamage *= xstates[i].state.cridamage > 0 ? xstates[i].state.cridamage : 1;

                Now_state.speed *= xstates[i].state.speed > 0 ? xstates[i].state.speed : 1;

                Now_state.mana *= xstates[i].state.mana > 0 ? xstates[i].state.mana : 1;

                Now_state.dis *= xstates[i].state.dis > 0 ? xstates[i].state.dis : 1;
            }
        }

        // 유닛에 의한 변경 리스트 처리 X
        if (GameManager.Instance.allUnitXstate.Count > 0)
        {
            for (int i = 0; i < GameManager.Instance.allUnitXstate.Count; i++)
            {
                Now_state.hp *= GameManager.Instance.allUnitXstate[i].hp > 0 ? GameManager.Instance.allUnitXstate[i].hp : 1;

                Now_state.attackcool *= GameManager.Instance.allUnitXstate[i].attackcool > 0 ? GameManager.Instance.allUnitXstate[i].attackcool : 1;

                Now_state.attackdamage *= GameManager.Instance.allUnitXstate[i].attackdamage > 0 ? GameManager.Instance.allUnitXstate[i].attackdamage : 1;

                // Unlike the other fields, a shared crit-chance factor of exactly 0.01 sets criper
                // to 0 instead of scaling it.
                Now_state.criper *= GameManager.Instance.allUnitXstate[i].criper > 0 ? GameManager.Instance.allUnitXstate[i].criper == 0.01f ? 0 : GameManager.Instance.allUnitXstate[i].criper: 1;

                Now_state.cridamage *= GameManager.Instance.allUnitXstate[i].cridamage > 0 ? GameManager.Instance.allUnitXstate[i].cridamage : 1;

                Now_state.speed *= GameManager.Instance.allUnitXstate[i].speed > 0 ? GameManager.Instance.allUnitXstate[i].speed : 1;

                Now_state.mana *= GameManager.Instance.allUnitXstate[i].mana > 0 ? GameManager.Instance.allUnitXstate[i].mana : 1;

                Now_state.dis *= GameManager.Instance.allUnitXstate[i].dis > 0 ? GameManager.Instance.allUnitXstate[i].dis : 1;
            }
        }


        if (GameManager.Instance.NewItem_Shopkeeper && US.name == "상점주인")
        {
            Now_state.attackdamage *= 2;

            Now_state.mana *= 0.5f;
        }

        // 마나 유닛 처리
        Now_state.mana *= 1 + GameManager.Instance.Mana_C;

        

        // Each active matching synergy entry applies its own ×1.2, so two matching entries give
        // ×1.44.
        foreach (synergyteam synergy in GameManager.Instance.synergyteams)
        {
            if (synergy.team == US.team && synergy.check)
            {
                Now_state.attackdamage = Now_state.attackdamage * 1.2f;
            }
        }

        foreach (synergyJob sJob in GameManager.Instance.synergyJobs)
        {
            if (sJob.job == US.Job && sJob.check)
            {
                Now_state.attackdamage = Now_state.attackdamage * 1.2f;
            }
        }

        //특정 유닛 보정
        if(US.Job == Job.속도광 && GameManager.Instance.NewItem_Speed)
        {
            // Lowering attackcool raises the attack rate: ×0.5 doubles it, and the Netherworld
            // ×0.33 roughly triples it.
            Now_state.attackcool = Now_state.attackcool * 0.5f;
        }

        if(US.Job == Job.초월자 && GameManager.Instance.NewItem_Transcendence)
        {
            Now_state.cridamage = Now_state.cridamage * 5;
        }

        if (US.team == team.저승 && GameManager.Instance.NewItem_Netherworld)
        {
            Now_state.attackcool = Now_state.attackcool * 0.33f;
        }

        if(US.team == team.이계인&& GameManager.Instance.NewItem_Otherworld)
        {
            Now_state.dis = Now_state.dis * 2;
        }

        //상점 버프
        if (storemanager.Instance.priceUP == true)
        {
            Now_state.attackdamage = Now_state.attackdamage * 2;
        }


        


        // 강화 레벨 이펙트
        if (greenring != null)
        {
            // greenring needs at least three children. Only the child at index US.Lv stays active,
            // and a level outside 0 to 2 leaves all three off.
            for (int i = 0; i < 3; i++)
            {
                greenring.transform.GetChild(i).gameObject.SetActive(false);
                if (i == US.Lv)
                    greenring.transform.GetChild(i).gameObject.SetActive(true);

            }

        }

        if (thistucan)
        {
            Now_state.attackcool = 1;
        }

        // Worked order: base 10, Lv 1 gives 40, +5 flat gives 45, a ×2 xstate gives 90, and one
        // active synergy gives 108, which is floored to 108.
        Now_state.attackdamage = Mathf.Floor(Now_state.attackdamage);

    }

    /// <summary>
    /// namedesbuff does not rebuild Now_state, so the previous Transcendent bonus stays in the
    /// stats until the next Statesetting. The buff call in thisTranscendent ten seconds later
    /// performs that rebuild.
    /// </summary>
    public void thisTranscendent_in()
    {
        namedesbuff("thisTranscendent");
        Invoke("thisTranscendent", 10);
    }

    /// <summary>
    /// It grants the buff only while the Transcendence job synergy is active. The buff triples crit
    /// chance and crit damage and never expires on its own.
    /// </summary>
    public void thisTranscendent()
    {
        foreach (synergyJob sJob in GameManager.Instance.synergyJobs)
        {
            if (sJob.job == Job.초월자 && sJob.check)
            {
                Xstate xstate = new Xstate();
                xstate.state = new state();

                xstate.state.cridamage = 3f;
                xstate.state.criper = 3f;
                xstate.buffname = "thisTranscendent";
                xstate.bufftimeMax = float.PositiveInfinity;
                Instantiate(GameManager.Instance.Transcendent_P, transform.position, transform.rotation);
                buff(null, xstate);
            }
        }
    }

    /// <summary>
    /// Team and job values with no case here leave their flags unchanged. Start calls this once, so
    /// the flags keep their values until it runs again.
    /// </summary>
    public virtual void synergyCheck()
    {
        foreach (synergyteam synergy in GameManager.Instance.synergyteams)
        {
            switch (synergy.team)
            {
                case team.저승: The_afterlife = synergy.check; break;
                case team.던전: Dungeon = synergy.check; break;
                case team.판타지: Fantasy = synergy.check; break;
                case team.이계인: Otherworld = synergy.check; break;
                case team.연주자: Performer = synergy.check; break;
                case team.함정: Trap = synergy.check; break;
                case team.황야: Wilderness = synergy.check; break;
                case team.기사: Knight = synergy.check; break;
                case team.이상현상: Anomalous_phenomenon = synergy.check; break;
            }
        }

        foreach (synergyJob sJob in GameManager.Instance.synergyJobs)
        {
            switch (sJob.job)
            {
                case Job.저주: Curse = sJob.check; break;
                case Job.상인: Merchant = sJob.check; break;
                case Job.분쇄자: Crusher = sJob.check; break;
                case Job.정비사: Mechanic = sJob.check; break;
                case Job.전사: Warrior = sJob.check; break;
                case Job.속도광: Speedster = sJob.check; break;
                case Job.초월자: Transcendence = sJob.check; break;
            }
        }
    }

    // 버프 시간 관리
    public void bufftimeManager()
    {
        // 업적 관련 버프
        if (plusstates.Count > 0)
        {
            // The loop runs backwards so removing an entry does not skip the one after it. Called
            // from FixedUpdate, Time.deltaTime gives the fixed step.
            for (int i = plusstates.Count - 1; i >= 0; i--)
            {
                plusstates[i].bufftime = plusstates[i].bufftime + Time.deltaTime;

                if (plusstates[i].bufftime > plusstates[i].bufftimeMax)
                {
                    plusstates[i].bufftime = 0;

                    Destroy(plusstates[i].buffeff);

                    plusstates.Remove(plusstates[i]);

                    // Stats are rebuilt at once after each expiry, so an expired buff's effect is
                    // gone on the same step.
                    Statesetting();
                }
            }
        }

        // 업적 관련 이외 버프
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

    // 버프 적용 메서드 2개 모두 버프 종료 시간은 최대 시간으로 대충 했음.
    // 업적 관련은 plusstate를, 아니면 Xstate에 넣을 것.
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
                plusstate BUFF = plusstate.Deepcopy();

                // The list stores the object returned by Deepcopy. Its effect object is created as
                // a child of this unit and kept on that entry so removal can destroy it.
                plusstates.Add(BUFF);

                if (plusstate.buffeff != null)
                {
                    BUFF.buffeff = Instantiate(plusstate.buffeff, transform);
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
                Xstate BUFF = xstate.Deepcopy();

                xstates.Add(BUFF);

                if (xstate.buffeff != null)
                {
                    BUFF.buffeff = Instantiate(xstate.buffeff, transform);
                }
            }
        }

        Statesetting();
    }

    // 버프 해제 메서드
    public void Desbuff(plusstate plusstate = null, Xstate xstate = null)
    {
        if (plusstate != null && plusstates.Find(f => f.buffname == plusstate.buffname) != null)
        {
            if (plusstates.Find(f => f.buffname == plusstate.buffname).buffeff != null)
                Destroy(plusstates.Find(f => f.buffname == plusstate.buffname).buffeff);

            plusstates.Remove(plusstates.Find(f => f.buffname == plusstate.buffname));
        }

        if (xstate != null && xstates.Find(f => f.buffname == xstate.buffname) != null)
        {
            if (xstates.Find(f => f.buffname == xstate.buffname).buffeff != null)
                Destroy(xstates.Find(f => f.buffname == xstate.buffname).buffeff);

            xstates.Remove(xstates.Find(f => f.buffname == xstate.buffname));
        }

        Statesetting();
    }

    // 해당 이름을 가진 버프 해제
    public void namedesbuff(string buffname)
    {
        if (plusstates.Find(f => f.buffname == buffname) != null)
        {
            if (plusstates.Find(f => f.buffname == buffname).buffeff != null)
                Destroy(plusstates.Find(f => f.buffname == buffname).buffeff);

            plusstates.Remove(plusstates.Find(f => f.buffname == buffname));
        }

        if (xstates.Find(f => f.buffname == buffname) != null)
        {
            if (xstates.Find(f => f.buffname == buffname).buffeff != null)
                Destroy(xstates.Find(f => f.buffname == buffname).buffeff);

            xstates.Remove(xstates.Find(f => f.buffname == buffname));
        }
    }

    /// <summary>
    /// Flat buffs added in Statesetting. Their elapsed time and limit are tracked per entry by
    /// bufftimeManager.
    /// </summary>
    public List<plusstate> plusstates;
    /// <summary>
    /// Multiplicative buffs applied after all flat ones. A bufftimeMax of infinity keeps an entry
    /// until it is removed by name.
    /// </summary>
    public List<Xstate> xstates;

    /// <summary>
    /// Supplies level, team, job and name for the stat modifiers and the attack rules.
    /// </summary>
    public Unitstate US;

    /// <summary>
    /// Unity runs OnEnable before Start, so this first rebuild uses the serialized Default_state.
    /// Start rebuilds again after loading the table values.
    /// </summary>
    protected virtual void OnEnable()
    {
        nomanacheck();
        Statesetting();
    }

    public void nomanacheck()
    {
        if (manabar != null)
        {
            // This toggles transform.root, the top object of the bar's hierarchy, not only the bar
            // image.
            manabar.gameObject.transform.root.gameObject.SetActive(!nomana);
        }
    }

    protected virtual void Start()
    {
        foreach (Unitstate unitstate in UnitManager.Instance.Unitystate)
        {
            // If several entries share the name, the last one wins. If none matches, Default_state
            // stays as serialized.
            if (unitstate.name == Name)
            {
                Default_state.attackdamage = unitstate.attackpower;
                Default_state.attackcool = unitstate.attackspeed;
                Default_state.mana = unitstate.mana;
                Default_state.criper = unitstate.criper;
                Default_state.cridamage = unitstate.cridamage;
                Default_state.dis = unitstate.dis;
            }
        }

        Statesetting();

        synergyCheck();

        anim = transform.GetChild(0).GetComponent<Animator>();

        if (Fainting_Star == null)
        {
            GameObject star = Instantiate(GameManager.Instance.fainting_star, this.transform.position, Quaternion.identity);

            // The star attaches 0.5 above a "Bip001 Head" bone if the model has one. Otherwise it
            // sits 2 units above the unit's own origin.
            Transform bip001Head = FindChildByName(transform, "Bip001 Head");
            if (bip001Head != null)
            {
                star.transform.SetParent(bip001Head);

                star.transform.position = star.transform.parent.position + new Vector3(0, 0.5f, 0);
            }
            else
            {
                star.transform.SetParent(this.transform);

                star.transform.position = star.transform.parent.position + new Vector3(0, 2, 0);
            }
            star.SetActive(false);

            Fainting_Star = star;
        }
    }
    /// <summary>
    /// Depth-first, parent-before-children search that returns the first match at any depth, or
    /// null when nothing matches.
    /// </summary>
    private Transform FindChildByName(Transform parent, string childName)
    {
        foreach (Transform child in parent)
        {
            if (child.name == childName)
            {
                return child;
            }

            Transform found = FindChildByName(child, childName);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    private void FixedUpdate()
    {
        bufftimeManager();
    }

    protected virtual void Update()
    {
        // While cutstart is true, every timer freezes, including pottycool and the stun timer.
        if (GameManager.Instance.cutstart == false)
        {
            pottycool += Time.deltaTime;

            if (fainting == false && thisCannon == false)
            {
                if (attacking == false)
                {
                    // The cooldown does not advance while attacking is true, so a back delay adds
                    // to the attack period instead of overlapping it.
                    attackcool += Time.deltaTime;
                }

                if (Now_state.attackcool <= attackcool)
                {
                    // When no target is in range, Attack_Co ends without resetting attackcool, so
                    // this starts a new coroutine on every frame until an enemy comes into range.
                    StartCoroutine("Attack_Co");
                }
            }
            else
            {
                // This branch also runs for a cannon unit, which never attacks through Update.
                faintingtime += Time.deltaTime;

                if (faintingtime > faintingtimeMax)
                {
                    Fainting_Star.SetActive(false);

                    fainting = false;
                }
            }
        }
    }

    public Vector3 savepos;
    public float Backdelay;
    public float SkillBackdelay;
    /// <summary>
    /// Seconds elapsed since the last attack. An attack starts when it reaches
    /// Now_state.attackcool, and Attack_Co sets it back to 0.
    /// </summary>
    public float attackcool;
    public bool skilltarget_Player;

    protected bool thisCannon;

    protected bool thisPotty;
    /// <summary>
    /// Current charge. Each basic attack adds 10, and a cast resets it to 0. With a cost of 50,
    /// five attacks reach 50, so the sixth call casts the skill.
    /// </summary>
    public float mana;
    /// <summary>
    /// True from target acquisition until the back delay ends. It blocks cooldown growth in Update.
    /// </summary>
    protected bool attacking;
    public Image manabar;

    public GameObject greenring;

    public float faintingtime;
    public float faintingtimeMax;
    bool fainting;

    /// <summary>
    /// Seconds since the last Knight projectile. It throttles faintingStart's Knight spawn to at
    /// most one per 0.5 s.
    /// </summary>
    private float pottycool;

    public bool thisrider;

    public void faintingStart(float FtimeMax)
    {
        // A new stun replaces the current one only if it is longer than the time left. With a max
        // of 3 and 2 elapsed, 1 s remains, so a 2 s stun restarts at 2 while a 0.5 s stun is
        // ignored.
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

            Fainting_Star.SetActive(true);

            Instantiate(GameManager.Instance.starpre, transform.position, transform.rotation);
        }

        // 유닛 기사 특수 보정
        if (US.team == team.기사 && pottycool >= 0.5f)
        {
            // The projectile gets a random yaw, and its damage is increased by the Now_state
            // damage of every Knight-team unit in nowunits_Pre.
            GameObject knight = Instantiate(GameManager.Instance.Knight_P, transform.position, transform.rotation * Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));

            foreach (Unit unit in GameManager.Instance.nowunits_Pre)
            {
                if (unit.GetComponent<Unit>().US.team == team.기사)
                {
                    knight.transform.GetComponent<attack_enemy>().damage += unit.GetComponent<Unit>().Now_state.attackdamage;
                }
            }

            knight.GetComponent<Rigidbody>().AddForce(knight.transform.forward * 1000);

            pottycool = 0;
        }
    }

    public IEnumerator Attack_Co()
    {
        Transform target = null;

        target = FindClosestEnemyInRange();

        // The skill may redirect to the player only when it is ready to cast. A cannon targets
        // itself regardless.
        if (skilltarget_Player && mana >= Now_state.mana)
        {
            target = GameManager.Instance.player.transform;
        }

        if (thisCannon)
        {
            target = this.transform;
        }

        if (target != null)
        {
            attacking = true;

            // The unit faces the target's x and z at height 0.
            if (thisCannon == false && thisPotty == false && thisSD == false)
                transform.LookAt(new Vector3(target.position.x, 0, target.position.z));

            attackcool = 0;

            if (mana >= Now_state.mana)
            {
                if (GameManager.Instance.Item_Fantasy)
                {
                    // When a Fantasy-team unit casts with Item_Fantasy held, each non-Fantasy unit
                    // in nowunits_Pre gains 10 mana.
                    if (US.team == team.판타지)
                    {
                        foreach (Unit unit in GameManager.Instance.nowunits_Pre)
                        {
                            if (unit.US.team != team.판타지)
                            {
                                unit.mana += 10;
                            }
                        }
                    }
                }

                Skill(target.gameObject);

                mana = 0;

                if (manabar != null)
                {
                    manabar.fillAmount = mana / Now_state.mana;
                }

                yield return new WaitForSeconds(SkillBackdelay);

                attacking = false;
            }
            else if (thisPotty)
            {
                // Random.value is in 0 to 1, so the attack lands about half the time. Otherwise
                // the unit stuns itself for 1 s. Item_potty forces the roll to 1, so the attack
                // always lands.
                float roll = Random.value;

                if (GameManager.Instance.Item_potty)
                {
                    roll = 1f;
                }

                if (roll >= 0.5f)
                {
                    transform.LookAt(new Vector3(target.position.x, 0, target.position.z));
                    Attack(target.gameObject);

                    foreach (item item in ItemManager.Instance.haveitems)
                    {
                        if (item.situation == situation.Unit_Attack)
                        {
                            ItemManager.Instance.itemPower(item, situation.Unit_Attack, null, null, 0, null);
                        }
                    }
                }
                else
                {
                    faintingStart(1);
                }

                // Mana is still gained when the roll fails.
                mana += 10;

                if (GameManager.Instance.cheat)
                    mana += 1000;

                if (manabar != null)
                {
                    manabar.fillAmount = mana / Now_state.mana;
                }

                yield return new WaitForSeconds(Backdelay);

                attacking = false;
            }
            else
            {
                Attack(target.gameObject);

                if (GetComponent<AudioSource>() != null)
                {
                    GetComponent<AudioSource>().Play();
                }

                mana += 10;

                if (GameManager.Instance.cheat)
                    mana += 1000;

                foreach (item item in ItemManager.Instance.haveitems)
                {
                    if (item.situation == situation.Unit_Attack)
                    {
                        ItemManager.Instance.itemPower(item, situation.Unit_Attack, null, null, 0, null);
                    }
                }

                if (manabar != null)
                {
                    manabar.fillAmount = mana / Now_state.mana;
                }

                yield return new WaitForSeconds(Backdelay);

                
                // A rider keeps attacking true after its back delay unless NewItem_RunningSoul is
                // held. This stops attackcool from growing in Update.
                if(thisrider == false)
                {
                    attacking = false;
                }
                else
                {
                    if (GameManager.Instance.NewItem_RunningSoul)
                    {
                        attacking = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passing 0 or nothing uses Now_state.dis as the range. Only a strictly nearer enemy replaces
    /// the current pick, so on a tie the earlier enemy in the list wins. It returns null when the
    /// list is null or no enemy is within range.
    /// </summary>
    public Transform FindClosestEnemyInRange(float dis = 0)
    {
        dis = dis == 0 ? Now_state.dis : dis;

        List<GameObject> enemies = GameManager.Instance.NowSpawnmobs;

        Transform closestEnemy = null;
        float minDistance = Mathf.Infinity;

        if (enemies != null)
        {
            foreach (GameObject enemy in enemies)
            {
                float distance = Vector3.Distance(transform.position, enemy.transform.position);
                if (distance < minDistance && distance <= dis)
                {
                    minDistance = distance;
                    closestEnemy = enemy.transform;
                }
            }
        }

        return closestEnemy;
    }

    /// <summary>
    /// Attack and Skill do nothing in this class. Attack_Co calls them for each basic attack and
    /// cast.
    /// </summary>
    protected virtual void Attack(GameObject target)
    {

    }

    protected virtual void Skill(GameObject target)
    {

    }
}
