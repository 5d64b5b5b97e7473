/*
 * Unit whose normal attack damages a monster and may slow it, whose timed passive activates a
 * persistent attack object, and whose skill shape depends on US.Lv. Damage follows one pattern:
 * with a crit from criper_C, attackdamage times cridamage percent, then a multiplier. For example,
 * attackdamage 10 with cridamage 150 gives 15, and 15 × 0.6 = 9 for the passive.
 */
using UnityEngine;
using static UnityEngine.GraphicsBuffer;

public class twojin : Unit
{
    public GameObject attackpre;
    public GameObject skillpre;
    public GameObject skilltwo;

    float passivecool = 0;
    float passivecoolMax = 3;
    public GameObject synergy_P;
    /// <summary>
    /// Reads Now_state only after base.synergyCheck and Statesetting have run; with Curse every
    /// child of synergy_P gets the current attack damage.
    /// </summary>
    public override void synergyCheck()
    {
        base.synergyCheck();
        Statesetting();
        if (Curse)
        {
            synergy_P.SetActive(true);
            for(int i = 0; i < synergy_P.transform.childCount;i++)
            {
                synergy_P.transform.GetChild(i).GetComponent<attack_enemy>().damage = Now_state.attackdamage;
            }
        }
        else
        {
            synergy_P.SetActive(false);
        }
    }
    protected override void Update()
    {
        base.Update();
        // The timer keeps growing while no enemy is found, so the passive fires as soon as one is,
        // then restarts from 0.
        passivecool += Time.deltaTime;
        if (passivecool > passivecoolMax)
        {
            if( FindClosestEnemyInRange(0) != null)
            {
                attackpre.SetActive(true);
                attackpre.GetComponent<twojinawl>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage) * 0.6f;
                passivecool = 0;
            }
        }
    }
    public void slow(GameObject target)
    {
        // Only with the Curse item: applies a buff named "Curse_newitem" whose state.speed is 0.5,
        // lasting bufftimeMax 5 with the slow effect.
        if (GameManager.Instance.NewItem_Curse)
        {
            Xstate xstate = new Xstate();
            xstate.state = new state();
            xstate.state.speed = 0.5f;
            xstate.buffname = "Curse_newitem";
            xstate.bufftimeMax = 5;
            xstate.bufftime = 0;
            xstate.buffeff = GameManager.Instance.sloweff;
            target.GetComponent<monster>().buff(null, xstate);
        }
    }
    protected override void Attack(GameObject target)
    {
        anim.SetTrigger("Attack");
        StartCoroutine(target.GetComponent<monster>().damage_CalculateCo(gameObject, (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage), false, false, false));
        slow(target);
    }
    protected override void Skill(GameObject target)
    {
        anim.SetTrigger("Attack");
        Vector3 dir = target.transform.position - transform.position;
        GameObject skillobj = null;
        // Lv 0 fires one projectile, Lv 1 three, and Lv 2 a splitting one; any other level only
        // plays the animation.
        switch (US.Lv)
        {
            case 0:
                dir = new Vector3(dir.x, 0, dir.z);
                skillobj = Instantiate(skillpre, transform.position + new Vector3(0, 1, 0), Quaternion.LookRotation(dir));
                if (The_afterlife)
                {
                    skillobj.transform.localScale = skillobj.transform.localScale * 2;
                }
                // Force follows the flattened direction; damage is 1.2 times the rolled value.
                skillobj.GetComponent<Rigidbody>().AddForce(dir.normalized * 250);
                skillobj.GetComponent<twojinawl>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage) * 1.2f;
                break;
            case 1:
                // -45, 0 and 45 degree spread; crit is rolled separately for each projectile.
                for(int i = -1; i < 2; i++)
                {
                    dir = new Vector3(dir.x, 0, dir.z);
                    skillobj = Instantiate(skillpre, transform.position + new Vector3(0, 1, 0), Quaternion.LookRotation(dir) * Quaternion.Euler(0, 45 * i, 0));
                    if (The_afterlife)
                    {
                        skillobj.transform.localScale = skillobj.transform.localScale * 2;
                    }
                    skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 250);
                    skillobj.GetComponent<twojinawl>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage) * 1.2f;
                }
                break;
            case 2:
                // Spawns at the player's position rather than this unit's, with twice the rolled
                // damage; The_afterlife is passed on so the split fragments copy it.
                skillobj = Instantiate(skilltwo, GameManager.Instance.player.transform.position + new Vector3(0,1,0), Quaternion.LookRotation(dir));
                if (The_afterlife)
                {
                    skillobj.transform.localScale = skillobj.transform.localScale * 2;
                }
                skillobj.GetComponent<twojinawl>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage) * 2f;
                skillobj.GetComponent<twojinskilltwo>().The_afterlife = The_afterlife;
                break;
        }
    }
}
