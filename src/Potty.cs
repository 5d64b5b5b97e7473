using UnityEngine;

// Little knight: swings at close range, but half of its swings end in a stumble (Unit.thisPotty).
public class Potty : Unit
{
    public GameObject attackpre;
    public GameObject skillpre;

    void Awake()
    {
        thisPotty = true;
    }

    protected override void Attack(GameObject target)
    {
        anim.SetTrigger("Attack");
        attackpre.SetActive(true);
        attackpre.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
    }

    protected override void Skill(GameObject target)
    {
        skill_item();
    }

    // The skill; the knight rune casts it too.
    public void skill_item()
    {
        anim.SetTrigger("Skill");
        GameObject skill = Instantiate(skillpre, transform.position, transform.rotation);
        skill.GetComponent<attack_enemy>().damage = (criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage) * 3;
    }
}
