using UnityEngine;

// Shopkeeper (상점주인), a dungeon unit: throws coins at mobs; its passive drops gold for the hero.
public class storeman : Unit
{
    public GameObject attackpre;
    public GameObject goldpre;

    protected override void Attack(GameObject target)
    {
        anim.SetTrigger("Attack");
        GameObject shot = Instantiate(attackpre, transform.position + new Vector3(0, 1, 0), transform.rotation);
        shot.GetComponent<Homing>().target = target.transform;
        shot.GetComponent<Homing>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
    }

    protected override void Skill(GameObject target)
    {
        anim.SetTrigger("Skill");
        passive(transform, true);
    }

    // Drops a coin at pos. Coins of its own skill count toward the jam bonus (Gold.storeskill).
    public void passive(Transform pos, bool storeskill)
    {
        Instantiate(goldpre, pos.position, Quaternion.identity).GetComponent<Gold>().storeskill = storeskill;
    }
}
