/*
 * A unit whose normal attacks fire homing shots, every third one a stronger prefab with double
 * damage. Its skill, chosen by US.Lv, either opens a 10-second window in which each attack starts
 * a timed volley of homing shots (levels 0 and 1) or switches attacks to a ground effect while
 * skillthreeOn stays set (level 2). Plain attacks, volleys and the ground effect share
 * attackCount. Update runs the base logic and the window timer, and Statesetting lowers the attack
 * cooldown when GameManager's Item_merry is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MerryGold : Unit
{
    public GameObject attackpre;
    public GameObject skillpre;
    public GameObject skillpre_three;
    /// <summary>
    /// Counts shots toward the third; it resets to 0 after each third shot and on every skill cast.
    /// </summary>
    int attackCount = 0;
    public bool skillOn;
    public bool skillthreeOn;
    float skilltime;
    protected override void Update()
    {
        base.Update();

        
        // The skillOn window closes once skilltime passes 10 seconds, and the timer restarts at 0.
        if(skillOn == true)
        {
            skilltime += Time.deltaTime;

            if(skilltime > 10)
            {
                skilltime = 0;
                skillOn = false;
            }
        }
    }
    public override void Statesetting()
    {
        base.Statesetting();

        if (GameManager.Instance.Item_merry)
        {
            // Dividing the cooldown by 3 triples the attack rate; for example, 1.5 s becomes 0.5
            // s.
            Now_state.attackcool = Now_state.attackcool / 3;
        }
    }
    protected override void Attack(GameObject target)
    {
        if (skillthreeOn == false)
        {
            if (skillOn == true)
            {
                anim.SetTrigger("Attack");
                StartCoroutine(skillco(target));
            }
            else
            {
                // Trace: shots 1 and 2 use attackpre at base damage, and shot 3 uses skillpre at
                // double damage, after which the count returns to 0.
                attackCount += 1;
                anim.SetTrigger("Attack");
                GameObject effect = Instantiate(attackCount >= 3 ? skillpre : attackpre, transform.position + new Vector3(0, 1, 0), transform.rotation);
                effect.GetComponent<Homing>().target = target.transform;
                // On a crit, damage scales by cridamage as a percent: attackdamage 10 with
                // cridamage 150 gives 15, or 30 on a third shot.
                effect.GetComponent<Homing>().damage = (attackCount >= 3 ? 2 : 1) * (criper_C() == true ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage);
                effect.GetComponent<Homing>().moveDuration = 0.1f;
                // NewItem_Speed doubles the flight duration from 0.1 s to 0.2 s.
                effect.GetComponent<Homing>().moveDuration = effect.GetComponent<Homing>().moveDuration * (GameManager.Instance.NewItem_Speed ? 2 : 1);

                if (attackCount >= 3)
                {
                    attackCount = 0;
                }
            }
        }
        else
        {
            anim.SetTrigger("Attack");
            GameObject effect = Instantiate(skillpre_three, transform.position + new Vector3(0, 0.2f, 0), transform.rotation);
            effect.transform.GetChild(0).GetComponent<attack_enemy>().damage = (attackCount >= 3 ? 2 : 1) * (criper_C() == true ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage);
            if (attackCount >= 3)
            {
                attackCount = 0;
            }
        }
    }

    /// <summary>
    /// Levels 0 and 1 open the 10-second volley window, level 2 switches to the ground-effect
    /// attack, and any other level does nothing.
    /// </summary>
    protected override void Skill(GameObject target)
    {
        switch(US.Lv)
        {
            case 0:
                anim.SetTrigger("Skill");
                attackCount = 0;
                skillOn = true;
                skilltime = 0;
                break;
            case 1:
                anim.SetTrigger("Skill");
                attackCount = 0;
                skillOn = true;
                skilltime = 0;
                break;
            case 2:
                anim.SetTrigger("Skill");
                attackCount = 0;
                skillthreeOn = true;
                skilltime = 0;
                break;

        }
        
    }
    /// <summary>
    /// Waits 0.2 s, then fires 3 shots at US.Lv 0 or 6 at other levels, 0.2 s apart. It continues
    /// the shared third-shot count, so a 6-shot volley starting from count 0 gives two double
    /// shots. Each Attack during the window starts another coroutine, so volleys can overlap.
    /// </summary>
    IEnumerator skillco(GameObject target)
    {
        yield return new WaitForSeconds(0.2f);

        for (int a = 0; a < (US.Lv == 0 ? 3 : 6); a++)
        {
            attackCount += 1;

            GameObject effect = Instantiate(attackCount >= 3 ? skillpre : attackpre, transform.position + new Vector3(0, 1, 0), transform.rotation);
            // The target may be destroyed during the waits, in which case the shot is left without
            // a target.
            if (target != null)
            {
                effect.GetComponent<Homing>().target = target.transform;
            }
            effect.GetComponent<Homing>().damage = (attackCount >= 3 ? 2 : 1) * (criper_C() == true ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage);
            // Volley shots take 0.15 s to fly, or 0.3 s with NewItem_Speed.
            effect.GetComponent<Homing>().moveDuration = 0.15f;
            effect.GetComponent<Homing>().moveDuration = effect.GetComponent<Homing>().moveDuration * (GameManager.Instance.NewItem_Speed ? 2 : 1);
            if (attackCount >= 3)
            {
                attackCount = 0;
            }

            yield return new WaitForSeconds(0.2f);
        }

    }
}
