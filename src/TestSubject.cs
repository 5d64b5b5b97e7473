/*
 * Unit whose attack switches on a reusable hit object that may deal crit damage, and whose skill
 * buffs every unit and the player.
 */
using UnityEngine;

public class TestSubject : Unit
{
    public GameObject skillobj;
    protected override void Start() {
        base.Start();
    }

    protected override void Attack(GameObject target)
    {
        anim.SetTrigger("Attack");
        skillobj.SetActive(true);
        // A crit scales attack by cridamage as a percentage: 100 attack with cridamage 150 deals
        // 150.
        skillobj.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
    }
    protected override void Skill(GameObject target)
    {
        // Buff named PrimeDemon adding 3 to cridamage and criper, with bufftimeMax 10; its state
        // is also stored in allUnitXstate.
        Xstate xstate = new Xstate();
        xstate.state = new state();
        xstate.state.cridamage = 3;
        xstate.state.criper = 3;
        xstate.bufftimeMax = 10;
        xstate.buffname = "PrimeDemon";

        foreach (Unit unit in GameManager.Instance.nowunits_Pre)
        {
            unit.buff(null, xstate);
        }
        GameManager.Instance.allUnitXstate.Add(xstate.state);
        GameManager.Instance.player.buff(null, xstate);
    }
}
