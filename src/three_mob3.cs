/*
 * A monster attack that shows longsign for before seconds, then dashes toward the player with
 * force power and stops after after seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class three_mob3 : monster
{
    public GameObject Dash;
    public float before = 0.3f;
    public float after = 0.3f;
    public float power = 3000;
    public override  IEnumerator attack_Co()
    {
        longsign.SetActive(true);
        nowattack = true;
        attack_speed = 0;
        yield return new WaitForSeconds(before);
        anim.SetTrigger("Attack");
        longsign.SetActive(false);
        transform.LookAt(GameManager.Instance.player.transform.position);
        rb.AddForce(transform.forward * power);
        Dash.SetActive(true);
        yield return new WaitForSeconds(after);
        rb.linearVelocity = Vector3.zero;
        // Resetting again here makes the cooldown count from the end of the dash.
        attack_speed = 0;
        nowattack = false;
    }

}
