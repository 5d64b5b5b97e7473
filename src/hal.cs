using UnityEngine;

// Viking, a dungeon unit: hammers mobs at close range; its passive drops a dungeon pickup that
// swings a hammer along the hero's facing when he takes it (des.thishal).
public class hal : Unit
{
    public GameObject attackpre;
    public GameObject passivepre;

    protected override void Attack(GameObject target)
    {
        anim.SetTrigger("Attack");
        attackpre.SetActive(true);
        attackpre.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
    }

    protected override void Skill(GameObject target)
    {
        anim.SetTrigger("Skill");
        passive(transform);
    }

    public void passive(Transform pos)
    {
        Instantiate(passivepre, pos.position, Quaternion.identity).GetComponent<des>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
    }
}
