/*
 * A boss with a background ring attack and four skill methods. Startpatton repeatedly surrounds a
 * distant player with a ring of P_patton attacks. OnEnable restarts that coroutine and fills the
 * inherited combo table from bossskills. Each skill method activates or spawns Attack_Player
 * hitboxes carrying Now_state.attackdamage, some with a forward dash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class eight_Boss : Boss
{
    public GameObject skillonepre, skilltwopre, skillthreepre, skillfourpre;
    public GameObject Dash;
    public GameObject P_patton;




    /// <summary>
    /// Position and rotation are read once, so all 18 pieces centre where the player stood. They
    /// step 20° apart for a full 360°, one every 0.1 s, making a 1.8 s sweep before the next 2 s
    /// wait.
    /// </summary>
    public IEnumerator Startpatton()
    {
        yield return new WaitForSeconds(3);
        while (true)
        {
            yield return new WaitForSeconds(2f);
            // The ring fires only when the player is farther than disCount from the boss.
            if(Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) > disCount)
            {
                Vector3 pos = GameManager.Instance.player.transform.position;
                Quaternion rot = GameManager.Instance.player.transform.rotation;
                for (int i = 0; i < 18; i++)
                {
                    GameObject attack = Instantiate(P_patton, pos, rot*Quaternion.Euler(0,20*i,0));
                    attack.transform.GetChild(0).GetComponent<Attack_Player>().damage = Now_state.attackdamage;
                    yield return new WaitForSeconds(0.1f);
                }
                
            }
            
        }
    }

    private void OnEnable()
    {
        // Coroutines stop when the object goes inactive, not when this script is disabled, so a
        // pattern still running is stopped before each enable starts it again.
        StopCoroutine("Startpatton");
        StartCoroutine("Startpatton");
        // Combo 0 becomes skills 1, 1, 0; combo 1 becomes 3, 2; combo 2 becomes 2, 1, 1. The
        // arrays must already be at least these sizes.
        bosscombos[0].bossskills[0] = bossskills[1];
        bosscombos[0].bossskills[1] = bossskills[1];
        bosscombos[0].bossskills[2] = bossskills[0];
        bosscombos[1].bossskills[0] = bossskills[3];
        bosscombos[1].bossskills[1] = bossskills[2];
        bosscombos[2].bossskills[0] = bossskills[2];
        bosscombos[2].bossskills[1] = bossskills[1];
        bosscombos[2].bossskills[2] = bossskills[1];
    }
    protected override void Update()
    {
        base.Update();
    }
    public void skillone()
    {
        // Reuses one scene object through SetActive; if it is still active, this does not enable
        // it again.
        skillonepre.SetActive(true);
        skillonepre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
    }
    public void skilltwo()
    {
        // A forward dash with force 4000, plus three projectiles at -30°, 0° and +30°, each pushed
        // forward with force 3000.
        rb.AddForce(transform.forward * 4000);
        Dash.SetActive(true);
        for (int i = -1; i < 2; i++)
        {
            GameObject skill2 = Instantiate(skilltwopre, transform.position, transform.rotation);
            skill2.transform.rotation *= Quaternion.Euler(0, 30*i, 0);
            skill2.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            skill2.GetComponent<Rigidbody>().AddForce(skill2.transform.forward * 3000);
        }
    }
    public void skillthree()
    {
        skillthreepre.SetActive(true);
        skillthreepre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
    }
    public void skillfour()
    {
        // The same dash as skilltwo, but the hit comes from the single skillfourpre object instead
        // of projectiles.
        rb.AddForce(transform.forward * 4000);
        Dash.SetActive(true);
        skillfourpre.SetActive(true);
        skillfourpre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
    }
}
