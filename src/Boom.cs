/*
 * A ranged unit that fires homing shots on its basic attack and, on its skill, either sweeps the
 * map dropping a stream of bombs or drops one heavy bomb over the player, depending on US.Lv. Each
 * projectile gets its damage at spawn time with its own crit roll, and the Item_boom flag marks it
 * through The_afterlife. Statesetting adds a doubling on top of the base stats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using DG.Tweening;

public class Boom : Unit
{
    public GameObject attackpre;
    public GameObject skillpre;
    public GameObject skillpretwo;
    public GameObject skillpre_three;
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }


    public override void synergyCheck()
    {
        base.synergyCheck();
        // Runs after the base check so the Transcendence doubling is applied on top of whatever
        // the synergy pass set.
        Statesetting();   
    }

    protected override void Attack(GameObject target)
    {
        anim.SetTrigger("Attack");
        // Spawned one unit above the unit and steered toward target by Homing.
        GameObject shot = Instantiate(attackpre, transform.position + new Vector3(0, 1, 0), transform.rotation);
        shot.GetComponent<Homing>().target = target.transform;
        // cridamage is shot percent, so 150 means shot crit deals 1.5 times attackdamage.
        shot.GetComponent<des>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
        if (GameManager.Instance.Item_boom) { shot.GetComponent<des>().The_afterlife = true;}
    }

    public override void Statesetting()
    {
        base.Statesetting();
        // Needs both the global item and this unit's own Transcendence flag; for example,
        // attackdamage 40 becomes 80.
        if (GameManager.Instance.Item_Transcendence && Transcendence)
        {
            Now_state.attackdamage *= 2;
        }
    }

    protected override void Skill(GameObject target)
    {
        // Each active synergy entry whose team is 판타지 grants 0.05 mana to every unit in
        // nowunits_Pre, once per matching entry.
        foreach(synergyteam synergy in GameManager.Instance.synergyteams)
        {
            if (synergy.team == team.판타지 && synergy.check)
            {
                foreach(Unit unit in GameManager.Instance.nowunits_Pre)
                {
                    GameManager.Instance.ManaPlus(unit, 0.05f);
                }
            }
        }
        // Levels 0 and 1 fly: the unit rises 10 above savepos in 0.5 s, jumps to a fixed point at
        // height 30, starts its bombing coroutine and glides for 10 s. It then reappears above
        // savepos and drops back. A level outside 0 to 2 still flies but starts no coroutine.
        if (US.Lv != 2)
        {
                anim.SetTrigger("Skill");
                transform.DOMove(savepos + new Vector3(0, 10, 0), 0.5f).OnComplete(() =>
                {
                    transform.position = new Vector3(-35, 30, -35);
                    transform.rotation = Quaternion.Euler(0, 45, 0);
                    switch (US.Lv)
                    {
                        case 0:
                            StartCoroutine("Bomb"); break;
                        case 1:
                            StartCoroutine("Bombtwo"); break;
                    }
                    transform.DOMove(new Vector3(30, 30, 30), 10).OnComplete(() =>
                    {
                        anim.SetTrigger("landing");
                        transform.position = savepos + new Vector3(0, 10, 0); transform.DOMove(savepos, 0.5f);
                    });
                });
        }
        else
        {
            anim.SetTrigger("Attack");
            GameObject boompre = Instantiate(skillpre_three, GameManager.Instance.player.transform.position + new Vector3(0, 15, 0), Quaternion.identity);
            // Thirty times a normal hit, doubled by NewItem_Fantasy: attackdamage 100 with
            // cridamage 150 on a crit gives 4500, or 9000 with the item.
            boompre.GetComponent<des>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage)*30 * (GameManager.Instance.NewItem_Fantasy ? 2 : 1);
            if (GameManager.Instance.Item_boom) { boompre.GetComponent<des>().The_afterlife = true; }
            // Falls from 15 above the player to height 0 in 3 s at constant speed and is destroyed
            // on arrival.
            boompre.transform.DOMoveY(0, 3).SetEase(Ease.Linear).OnComplete(() =>
            {
                Destroy(boompre);
            });
        }            

    
    }
    /// <summary>
    /// After 0.4 s, drops 100 bombs 0.09 s apart, so the last spawns at 9.31 s, inside the 10 s
    /// glide. Each spawns at an integer x/z offset from -10 to 9 around the current flight position
    /// and falls to y 0 in 0.3 s.
    /// </summary>
    IEnumerator Bomb()
    {
        yield return new WaitForSeconds(0.4f);
        for (int i = 0; i < 100; i++)
        {
            GameObject boompre = Instantiate(skillpre, transform.position + new Vector3(UnityEngine.Random.Range(-10, 10), 0, UnityEngine.Random.Range(-10, 10)), Quaternion.identity);
            boompre.GetComponent<des>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage) * (GameManager.Instance.NewItem_Fantasy ? 2 : 1);
            if (GameManager.Instance.Item_boom) { boompre.GetComponent<des>().The_afterlife = true; }
            boompre.transform.DOMoveY(0, 0.3f).OnComplete(() =>
            {
                Destroy(boompre);
            });
            yield return new WaitForSeconds(0.09f);
        }
    }
    /// <summary>
    /// Same pattern with fewer, slower drops: 10 bombs 0.99 s apart, the last also at 9.31 s.
    /// </summary>
    IEnumerator Bombtwo()
    {
        yield return new WaitForSeconds(0.4f);
        for (int i = 0; i < 10; i++)
        {
            GameObject boompre = Instantiate(skillpretwo, transform.position + new Vector3(UnityEngine.Random.Range(-10, 10), 0, UnityEngine.Random.Range(-10, 10)), Quaternion.identity);
            boompre.GetComponent<des>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage) * (GameManager.Instance.NewItem_Fantasy ? 2 : 1);
            if (GameManager.Instance.Item_boom) { boompre.GetComponent<des>().The_afterlife = true; }
            boompre.transform.DOMoveY(0, 0.3f).OnComplete(() =>
            {
                Destroy(boompre);
            });
            yield return new WaitForSeconds(0.99f);
        }
    }

}
