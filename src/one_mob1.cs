/*
 * Gives a monster a telegraphed melee attack. attack_Co stops the body and shows sign for
 * beforetime seconds. It then enables the attack_pre hitbox with the current attack damage, hides
 * it after aftertime seconds and clears nowattack.
 */
using UnityEngine;

public class one_mob1 : monster
{
    public GameObject attack_pre;
    public GameObject sign;

    void Update()
    {
        base.Update();
    }



    public override System.Collections.IEnumerator attack_Co()
    {
        nowattack = true;
        rb.linearVelocity = Vector3.zero;
        sign.SetActive(true);
        attack_speed = 0;
        yield return new WaitForSeconds(beforetime);
        anim.SetTrigger("Attack");
        attack_pre.SetActive(true);
        attack_pre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
        sign.SetActive(false);
        yield return new WaitForSeconds(aftertime);
        attack_speed = 0;
        if (attack_pre != null)
        {
            attack_pre.SetActive(false);
        }
        nowattack = false;

    }

    public float beforetime = 1f;
    public float aftertime = 0.5f;
}
