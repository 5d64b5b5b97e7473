/*
 * Drives a rushing unit. An attack launches it forward with a physics push, and while rushStart is
 * set its collisions damage mobs and bounce it off mobs and walls. Each bounce pushes it on with a
 * rushpower that shrinks per hit. rushEnd runs half a second after each Attack and, unless
 * NewItem_RunningSoul is set, slows the body and ends the rush. Outside a rush its velocity is
 * zeroed each frame, and while the store is open it is held where it was enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class rider : Unit
{
    public GameObject attackpre;
    public GameObject skillpre;
    public GameObject skillpre_two;
    public GameObject skillpre_three;
    public bool rushStart;
    /// <summary>
    /// Force for the next push; Attack resets it to 3000, hits lower it, and 0.5 is its floor.
    /// </summary>
    float rushpower;
    public GameObject rusheff;
    public Vector3 spawnpos;
    bool endcheck;
    /// <summary>
    /// spawnpos is taken each time the unit is enabled; Update pins the unit there while the store
    /// is open.
    /// </summary>
    private void OnEnable()
    {
        thisrider = true;
        attackcool = Now_state.attackcool;
        spawnpos = transform.position;
    }
    protected override void Update()
    {
        base.Update();
        if (!rushStart)
        {
            GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
        }
        if(storemanager.Instance.gameObject.activeSelf)
        {
            transform.position = spawnpos;
        }
    }
    /// <summary>
    /// Stops a pending rushEnd by name first, so a new rush restarts the half-second timer instead
    /// of an older one ending it. The push is 3000 along the facing, or 6000 with NewItem_Speed.
    /// Turning off isTrigger makes the collider solid, so OnCollisionEnter fires.
    /// </summary>
    protected override void Attack(GameObject target = null)
    {
        StopCoroutine("rushEnd");
        rushpower = 3000f;
        GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
        GetComponent<Rigidbody>().AddForce(transform.forward * rushpower * (GameManager.Instance.NewItem_Speed ? 2 : 1));
        GetComponent<Collider>().isTrigger = false;
        StartCoroutine("rushEnd");
        rushStart = true;
        rusheff.SetActive(true);
        endcheck = true;
    }
    public override void Statesetting()
    {
        base.Statesetting();
        // Tripling comes after the base values are set: an attackdamage of 10 becomes 30.
        if (GameManager.Instance.Item_rider)
        {
            Now_state.attackdamage *= 3;
        }
    }
    IEnumerator rushEnd()
    {
        yield return new WaitForSeconds(0.5f);
        endcheck = false;
        if (skillpre.activeSelf)
        {
            skillpre.GetComponent<Animator>().SetTrigger("Attack");
        }
        // With NewItem_RunningSoul the slowdown is skipped, so rushStart, the solid collider and
        // rusheff stay as they are, and attacking is not cleared below.
        if (!GameManager.Instance.NewItem_RunningSoul && !endcheck)
        {
            // Each step keeps 90% of the speed, once every 0.03 s (0.015 s with NewItem_Speed).
            // From 30 it takes 33 steps, about a second, to fall to 1 or below.
            while (GetComponent<Rigidbody>().linearVelocity.magnitude > 1)
            {
                GetComponent<Rigidbody>().linearVelocity *= 0.9f;
                yield return new WaitForSeconds(0.03f * (GameManager.Instance.NewItem_Speed ? 0.5f: 1));
            }
            rusheff.SetActive(false);
            rushStart = false;
            GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
            GetComponent<Collider>().isTrigger = true;
        }
        yield return new WaitForSeconds(.5f);
        skillpre.SetActive(false);
        if(!GameManager.Instance.NewItem_RunningSoul)
        {
            attacking = false;
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (rushStart)
        {
            if (collision.gameObject.CompareTag("Mob"))
            {
                // A critical hit scales damage by cridamage percent: attackdamage 10 with
                // cridamage 150 deals 15.
                collision.gameObject.GetComponent<monster>().damage_Calculate(this.gameObject, criper_C()? Now_state.attackdamage*(Now_state.cridamage*0.01f):Now_state.attackdamage, false, false,false);
                collision.gameObject.GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
                objecthit(collision, 1);
                GetComponent<Rigidbody>().AddForce(transform.forward * rushpower * (GameManager.Instance.NewItem_Speed ? 2 : 1));
                if (!GameManager.Instance.NewItem_RunningSoul)
                {
                    // A mob hit costs 200 and a wall hit 40. From 3000, fifteen mob hits reach the
                    // 0.5 floor, and a value at the floor stays there on later hits.
                    rushpower -= 200;
                    if (rushpower <= 0)
                    {
                        rushpower = 0.5f;
                    }

                }

            }
            if (collision.gameObject.CompareTag("Wall"))
            {
                objecthit(collision, 1);
                GetComponent<Rigidbody>().AddForce(transform.forward * rushpower * (GameManager.Instance.NewItem_Speed ? 2 : 1));
                if (!GameManager.Instance.NewItem_RunningSoul)
                {
                    rushpower -= 40;
                    if (rushpower <= 0)
                    {
                        rushpower = 0.5f;
                    }
                }
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // A player attack restarts the rush. Attack pushes along the current facing, then the unit
        // turns to the player's facing and gets an extra push of rushpower + 1200. That is 4200
        // right after Attack, doubled with NewItem_Speed.
        if (other.CompareTag("Player_Attack"))
        {
            Attack();
            transform.rotation = Quaternion.LookRotation(GameManager.Instance.player.transform.forward);
            GetComponent<Rigidbody>().AddForce(transform.forward * (rushpower + 1200) * (GameManager.Instance.NewItem_Speed ? 2 : 1));
        }
    }
    public void objecthit(Collision collision, int plus = 1, float power = 1f)
    {

        float radius = GetComponent<SphereCollider>().radius;
        Vector3 reflectVelocity = Vector3.zero;
        // Moves the centre out of the hit surface by the sphere radius along the first contact
        // normal, and sets the height to 0.
        Vector3 collisionPos = collision.contacts[0].point + collision.contacts[0].normal * radius;
        transform.position = new Vector3(collisionPos.x, 0, collisionPos.z);
        reflectVelocity = reflection_da(transform.position, collision.transform.position, collision);
        if (reflectVelocity.magnitude < 1)
        {
            reflectVelocity *= 2;
        }
        GetComponent<Rigidbody>().linearVelocity = Vector3.zero;

            // LookAt takes a world point, so the reflected direction is measured from the unit.
            transform.LookAt(transform.position + new Vector3(reflectVelocity.x, 0, reflectVelocity.z));
            // The int overload of Random.Range excludes its maximum, so the jitter is a whole
            // number of degrees from -3 to 2.
            transform.rotation *= Quaternion.Euler(0f, Random.Range(-3, 3), 0f);
        
    }
    /// <summary>
    /// Reflects the unit's heading (the way it rushes), not the passed positions.
    /// </summary>
    public Vector3 reflection_da(Vector3 incidentVector, Vector3 collisionVector, Collision col)
    {
        Vector3 heading = transform.forward;
        // Dropping y keeps the reflection on the ground plane. The result is normalized, so its
        // length is 1 unless the flattened heading is zero.
        heading = new Vector3(heading.x, 0, heading.z);
        Vector3 reflectVector = Vector3.Reflect(heading.normalized, col.contacts[0].normal);
        return reflectVector.normalized;
    }
    protected override void Skill(GameObject target)
    {

        switch (US.Lv)
        {
            case 0:
                {
                    skillpre.SetActive(true);
                    if (The_afterlife)
                    {
                        skillpre.transform.localScale = new Vector3(2, 2, 2);
                    }
                    else
                    {
                        skillpre.transform.localScale = new Vector3(1, 1, 1);
                    }
                    // criper_C is called once per child, so the two hit boxes may differ. Each
                    // deals three times the hit: 30 from attackdamage 10 without a crit.
                    skillpre.transform.GetChild(0).GetComponent<attack_enemy>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage) * 3;
                    skillpre.transform.GetChild(1).GetComponent<attack_enemy>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage) * 3;
                    Attack(target);
                    break;
                }
            case 1:
                {
                    skillpre_two.SetActive(true);
                    if (The_afterlife)
                    {
                        skillpre_two.transform.localScale = new Vector3(2, 2, 2);
                    }
                    else
                    {
                        skillpre_two.transform.localScale = new Vector3(1, 1, 1);
                    }
                    
                    for (int i = 0; i < skillpre_two.transform.childCount; i++)
                    {
                        skillpre_two.transform.GetChild(i).GetComponent<attack_enemy>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage) * 3;
                    }
                    Attack(target);
                    break;
                }
            case 2:
                {
                    // Level 2 spawns a new copy one unit above every entry of nowunits_Pre and
                    // does not call Attack, so no rush or rushEnd starts.
                    for (int i = 0; i < GameManager.Instance.nowunits_Pre.Count; i++)
                    {
                        GameObject skillef = Instantiate(skillpre_three, GameManager.Instance.nowunits_Pre[i].transform.position + new Vector3(0, 1, 0), Quaternion.identity);
                        if (The_afterlife)
                        {
                            skillef.transform.localScale = new Vector3(2, 2, 2);
                        }
                        else
                        {
                            skillef.transform.localScale = new Vector3(1, 1, 1);
                        }
                        for (int j = 0; j < skillef.transform.childCount; j++)
                        {
                            skillef.transform.GetChild(j).GetComponent<attack_enemy>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage) * 3;
                        }
                    }
                    break;
                }
        }

    }
}
