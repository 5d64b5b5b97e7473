using UnityEngine;

// Slayer (슬레이어), a dungeon unit: cuts mobs at close range; its passive drops a dungeon pickup
// that fires at the nearest mob when the hero takes it (des.slayer).
public class slayer : Unit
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
