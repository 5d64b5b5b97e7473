/*
 * Drives a Peyote unit's combat. A basic attack fires a homing projectile at the target, and the
 * skill, chosen by US.Lv, fires skillpre projectiles aimed at the player object. The GameManager
 * flag Item_Peyote cuts the skill's volley to a single shot or pair. Update runs the inherited
 * Update, then a timer that reapplies thisbuff every five seconds or so. OnEnable applies
 * Item_buff when that same flag is set. Each projectile's damage comes from Now_state, and
 * criper_C() decides per projectile whether cridamage scales it.
 */
using System.Collections;
using UnityEngine;
public class Peyote : Unit
{

    public GameObject attackpre;
    public GameObject skillpre;
    /// <summary>
    /// Seconds counted since the last passive buff; Update compares it against passivecoolMax.
    /// </summary>
    private float passivecool = 0;
    float passivecoolMax = 5;
    public Xstate thisbuff;
    public Xstate Item_buff;

    /// <summary>
    /// Runs on every enable, not only the first, so Item_buff is applied again each time the object
    /// is re-enabled while the flag is set.
    /// </summary>
    void OnEnable()
    {
        if (GameManager.Instance.Item_Peyote)
        {
            buff(null, Item_buff);
        }
    }


    protected override void Update()
    {
        base.Update();
        passivecool += Time.deltaTime;
        if (passivecool > passivecoolMax)
        {
            buff(null, thisbuff);
            // The counter is reset to zero rather than reduced by passivecoolMax, so the overshoot
            // is dropped. With 0.016 s frames the buff fires at about 5.008 s, and the next count
            // starts from zero.
            passivecool = 0;
        }
    }

    protected override void Attack(GameObject target)
    {
        anim.SetTrigger("Attack");
        // Spawned one unit above the pivot. The attackpre prefab must carry a Homing component,
        // because all three following lines dereference it.
        GameObject attacks = Instantiate(attackpre, transform.position + new Vector3(0, 1, 0), transform.rotation);
        attacks.GetComponent<Homing>().target = target.transform;
        // Damage scales by cridamage read as a percentage when criper_C() returns true:
        // attackdamage 20 with cridamage 150 gives 20 * (150 * 0.01) = 30, otherwise 20.
        attacks.GetComponent<Homing>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
        attacks.GetComponent<Homing>().moveDuration = 0.1f;
    }
    protected override void Skill(GameObject target)
    {
        // Only levels 0, 1 and 2 fire anything; any other US.Lv value goes straight to the
        // Mechanic check.
        switch (US.Lv)
        {
            case 0:
                anim.SetTrigger("Skill");
                // A coroutine started by string must match the method name exactly, so renaming
                // skillco breaks this without a compile error.
                StartCoroutine("skillco");
                break;
            case 1:
                anim.SetTrigger("Skill");
                StartCoroutine("skillcotwo");
                break;
            case 2:
                // Aims along the vector from this unit to the player at cast time, and fires at
                // once, with no animation trigger or delay.
                Vector3 direction = GameManager.Instance.player.transform.position - transform.position;
                GameObject skilleff = Instantiate(skillpre, transform.position + new Vector3(0, 1, 0), Quaternion.LookRotation(direction));
                skilleff.GetComponent<bounceObj>().thisudo = true;
                // The direction is normalized, so launch strength does not depend on the distance
                // to the player. The object is destroyed 1.5 s later.
                skilleff.GetComponent<Rigidbody>().AddForce(direction.normalized * 600f);
                skilleff.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
                Destroy(skilleff, 1.5f);
                break;
        }

        // The Maintenance_P spawn happens after any level when Mechanic is set, including levels
        // that fired nothing.
        if (Mechanic)
        {
            Instantiate(GameManager.Instance.Maintenance_P, transform.position, transform.rotation);
        }
    }

    IEnumerator skillco()
    {
        // Shots begin 0.2 s after the animation trigger set in Skill.
        yield return new WaitForSeconds(0.2f);
        if (!GameManager.Instance.Item_Peyote)
        {
            // Without the item, five shots go out 0.2 s apart, each re-aimed at the player's
            // current position, so the first and last shots land at 0.2 s and 1.0 s.
            for (int i = 0; i < 5; i++)
            {
                Vector3 direction = GameManager.Instance.player.transform.position - transform.position;
                GameObject skilleff = Instantiate(skillpre, transform.position + new Vector3(0, 1, 0), Quaternion.LookRotation(direction));
                skilleff.GetComponent<Rigidbody>().AddForce(skilleff.transform.forward * 600f);
                // criper_C() is called once per projectile, so each shot's damage is decided
                // separately.
                skilleff.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
                skilleff.GetComponent<bounceObj>().newMaintenance = GameManager.Instance.NewItem_Maintenance;
                yield return new WaitForSeconds(0.2f);
            }
        }
        else
        {
            Vector3 direction = GameManager.Instance.player.transform.position - transform.position;
            GameObject skilleff = Instantiate(skillpre, transform.position + new Vector3(0, 1, 0), Quaternion.LookRotation(direction));
            skilleff.GetComponent<Rigidbody>().AddForce(skilleff.transform.forward * 600f);
            skilleff.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
            skilleff.GetComponent<bounceObj>().newMaintenance = GameManager.Instance.NewItem_Maintenance;
            yield return new WaitForSeconds(0.2f);

        }

    }

    IEnumerator skillcotwo()
    {
        yield return new WaitForSeconds(0.2f);
        if (!GameManager.Instance.Item_Peyote)
        {
            for (int i = 0; i < 5; i++)
            {
                {
                    Vector3 direction = GameManager.Instance.player.transform.position - transform.position;
                    // Multiplying by Euler(0, 10, 0) after LookRotation turns the shot 10 degrees
                    // about its own up axis. The partner shot uses -10, giving a 20-degree spread
                    // centred on the player: ten projectiles without the item, two with it.
                    GameObject skilleff = Instantiate(skillpre, transform.position + new Vector3(0, 1, 0), Quaternion.LookRotation(direction) * Quaternion.Euler(0, 10, 0));
                    skilleff.GetComponent<Rigidbody>().AddForce(skilleff.transform.forward * 600f);
                    skilleff.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
                    skilleff.GetComponent<bounceObj>().newMaintenance = GameManager.Instance.NewItem_Maintenance;
                    Vector3 direction2 = GameManager.Instance.player.transform.position - transform.position;
                    GameObject skilleff2 = Instantiate(skillpre, transform.position + new Vector3(0, 1, 0), Quaternion.LookRotation(direction2) * Quaternion.Euler(0, -10, 0));
                    skilleff2.GetComponent<Rigidbody>().AddForce(skilleff2.transform.forward * 600f);
                    skilleff2.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
                    skilleff2.GetComponent<bounceObj>().newMaintenance = GameManager.Instance.NewItem_Maintenance;
                    yield return new WaitForSeconds(0.2f);

                }
            }
        }
        else
        {
            {
                Vector3 direction = GameManager.Instance.player.transform.position - transform.position;
                GameObject skilleff = Instantiate(skillpre, transform.position + new Vector3(0, 1, 0), Quaternion.LookRotation(direction) * Quaternion.Euler(0, 10, 0));
                skilleff.GetComponent<Rigidbody>().AddForce(skilleff.transform.forward * 600f);
                skilleff.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
                skilleff.GetComponent<bounceObj>().newMaintenance = GameManager.Instance.NewItem_Maintenance;
                Vector3 direction2 = GameManager.Instance.player.transform.position - transform.position;
                GameObject skilleff2 = Instantiate(skillpre, transform.position + new Vector3(0, 1, 0), Quaternion.LookRotation(direction2) * Quaternion.Euler(0, -10, 0));
                skilleff2.GetComponent<Rigidbody>().AddForce(skilleff2.transform.forward * 600f);
                skilleff2.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
                skilleff2.GetComponent<bounceObj>().newMaintenance = GameManager.Instance.NewItem_Maintenance;
                yield return new WaitForSeconds(0.2f);

            }
        }

    }

}
