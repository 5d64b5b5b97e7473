/*
 * Boss whose OnEnable restarts the ranged Startpatton loop and fills three skill combos from
 * bossskills. Each skill method spawns projectile prefabs carrying Now_state.attackdamage as
 * damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Two_Boss : Boss
{
    public GameObject skillonepre;
    public GameObject skillthreepre;
    public GameObject skillfourpre;
    public GameObject Dash;
    public GameObject P_patton;
    public IEnumerator Startpatton()
    {
        yield return new WaitForSeconds(3f);
        // After a 3 second delay, every 0.5 seconds: if the player is farther than disCount, 8
        // P_patton objects are placed at the player's position at yaws 0, 45 … 315, one every 0.1
        // seconds, so a full ring takes 0.8 seconds.
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) > disCount)
            {
                Vector3 pos = GameManager.Instance.player.transform.position;
                Quaternion rot = GameManager.Instance.player.transform.rotation;
                for (int i = 0; i < 8; i++)
                {
                   
                    GameObject pre = Instantiate(P_patton, pos, rot * Quaternion.Euler(0,i * 45,0));
                    // Damage goes on the first child's Attack_Player, not the root.
                    pre.transform.GetChild(0).GetComponent<Attack_Player>().damage = Now_state.attackdamage;
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
    }
    private void OnEnable()
    {
        // Disabling only this script leaves a running pattern going, so it is stopped first.
        StopCoroutine("Startpatton");
        StartCoroutine("Startpatton");
        // Combo 0 uses skills 3 then 0, combo 1 uses skill 1 twice, and combo 2 uses skills 3 then
        // 2.
        bosscombos[0].bossskills[0] = bossskills[3];
        bosscombos[0].bossskills[1] = bossskills[0];
        bosscombos[1].bossskills[0] = bossskills[1];
        bosscombos[1].bossskills[1] = bossskills[1];
        bosscombos[2].bossskills[0] = bossskills[3];
        bosscombos[2].bossskills[1] = bossskills[2];
    }
    public void skillone()
    {
        // Ten homing projectiles at random integer yaws 0–359, each pushed with a random force
        // between 0 and 400.
        for(int i = 0; i < 10; i++)
        {
            GameObject skillobj = Instantiate(skillonepre, transform.position, transform.rotation);
            skillobj.transform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
            skillobj.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 400 * Random.value);
            skillobj.GetComponent<Player_Addfoce_Homing>().target = GameManager.Instance.player.gameObject;
        }
    }
    public void skilltwo()
    {
        // Dashes with force 4000 forward while skilltwoCO drops a trail of projectiles.
        rb.AddForce(transform.forward * 4000);
        Dash.SetActive(true);
        StartCoroutine("skilltwoCO");
    }
    public IEnumerator skilltwoCO()
    {
        float i = 0;
        // Five weak homing projectiles, force up to 50 and homingtime 0.3, spawned 0.055 seconds
        // apart, about 0.275 seconds in all.
        while (i < 5)
        {
            GameObject skillobj = Instantiate(skillonepre, transform.position, transform.rotation);
            skillobj.transform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
            skillobj.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 50 * Random.value);
            skillobj.GetComponent<Player_Addfoce_Homing>().target = GameManager.Instance.player.gameObject;
            skillobj.GetComponent<Player_Addfoce_Homing>().homingtime = 0.3f;
            yield return new WaitForSeconds(0.055f);
            i++;
        }
    }
    public void skillthree()
    {
        GameObject skillobj = Instantiate(skillthreepre, transform.position, transform.rotation);
        skillobj.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
        skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 150);
    }
    public void skillfour()
    {
        // i of -1, 0 and 1 gives a spread of -45, 0 and 45 degrees, spawned 1 unit above the boss.
        for (int i = -1; i < 2; i++)
        {
            GameObject skillobj = Instantiate(skillfourpre, transform.position + new Vector3(0, 1, 0), transform.rotation);
            skillobj.transform.rotation = skillobj.transform.rotation * Quaternion.Euler(0, i * 45, 0);
            skillobj.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 500);
        }
        Dash.SetActive(true);
    }
}
