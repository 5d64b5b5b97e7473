/*
 * Defines a boss whose skills spawn projectiles, dash at the player or chase it, plus a background
 * pattern. OnEnable restarts Startpatton and fills three combos from bossskills. Each skill method
 * reads Now_state.attackdamage from the base class to set the damage of what it spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Three_Boss : Boss
{
    public GameObject skillonepre;
    public GameObject skillthreepre;
    public GameObject skillfourpre;
    public GameObject Dash;
    public GameObject P_patton;


    public IEnumerator Startpatton()
    {
        // After a 3 s delay it checks every 0.3 s and drops P_patton on the player, turned by a
        // random yaw, only while the player is farther away than disCount.
        yield return new WaitForSeconds(3);
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            if(Vector3.Distance(GameManager.Instance.player.transform.position,transform.position)>disCount)
            {
                Vector3 pos =GameManager.Instance.player.transform.position;
                Quaternion quaternion =GameManager.Instance.player.transform.rotation;
               Instantiate(P_patton, pos,   quaternion * Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0)).transform.GetChild(0).GetComponent<Attack_Player>().damage = Now_state.attackdamage;
                
            }
        }
    }
    private void OnEnable()
    {
        // Disabling only this script leaves a running pattern going, so it is stopped first.
        StopCoroutine("Startpatton");
        StartCoroutine("Startpatton");
        // Combo 0 repeats skill 1 four times, combo 1 is skill 0 then 2, and combo 2 alternates 1
        // and 3 three times; the combo arrays need at least 4, 2 and 6 slots.
        bosscombos[0].bossskills[0] = bossskills[1];
        bosscombos[0].bossskills[1] = bossskills[1];
        bosscombos[0].bossskills[2] = bossskills[1];
        bosscombos[0].bossskills[3] = bossskills[1];
        bosscombos[1].bossskills[0] = bossskills[0];
        bosscombos[1].bossskills[1] = bossskills[2];

        bosscombos[2].bossskills[0] = bossskills[1];
        bosscombos[2].bossskills[1] = bossskills[3];
        bosscombos[2].bossskills[2] = bossskills[1];
        bosscombos[2].bossskills[3] = bossskills[3];
        bosscombos[2].bossskills[4] = bossskills[1];
        bosscombos[2].bossskills[5] = bossskills[3];

    }
    public void skillone()
    {
        GameObject go = Instantiate(skillonepre, transform.position, transform.rotation);
        // Launch force is scaled by a random 0 to 1, so it ranges from 0 to 400 along the spawn's
        // forward.
        go.GetComponent<Rigidbody>().AddForce(go.transform.forward * 400 * Random.value);
        go.GetComponent<Player_Addfoce_Homing>().target = GameManager.Instance.player.gameObject;
        go.GetComponent<Three_Boss_one>().damage = Now_state.attackdamage;
    }
    public void skilltwo()
    {
        rb.AddForce(transform.forward * 6000);
        Dash.SetActive(true);
    }
    public void skillthree()
    {
        skillthreepre.SetActive(true);
        anim.SetBool("AttackthreeBoll", true);
        anim.SetTrigger("Attackthree");
        StartCoroutine("skillthreeCo");
    }
    public IEnumerator skillthreeCo()
    {
        // Each step waits at least a frame, so the 1000 steps last at least 10 s while the boss
        // moves at speed 6 toward the player.
        for (int i = 0; i < 1000; i++)
        {
            rb.linearVelocity = transform.forward * 6;
            transform.LookAt(GameManager.Instance.player.transform.position);
            yield return new WaitForSeconds(0.01f);
        }
        skillthreepre.SetActive(false);
        anim.SetBool("AttackthreeBoll", false);
    }
    public void skillfour()
    {
        // The projectile appears 2 units above the boss.
        GameObject go = Instantiate(skillfourpre,transform.position+new Vector3(0,2,0),transform.rotation);
        go.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
    }

}
