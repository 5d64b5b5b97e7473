/*
 * A unit whose normal attack turns on a prefab it already holds, while its skill spawns a fresh
 * hitbox at the hero's position and facing. While enabled it stays listed in
 * GameManager.conquerors, so the hero's dash can reach skill().
 */
using UnityEngine;

// Conqueror: a unit that strikes where the hero dashes (Player.dashstart calls skill()).
public class Conqueror : Unit
{
    public GameObject attackpre;
    public GameObject skillpre;

    protected override void OnEnable()
    {
        base.OnEnable();
        GameManager.Instance.conquerors.Add(this);
    }

    void OnDisable()
    {
        GameManager.Instance.conquerors.Remove(this);
    }

    protected override void Attack(GameObject target)
    {
        anim.SetTrigger("Attack");
        attackpre.SetActive(true);
        // cridamage is a percentage: with attackdamage 10 and cridamage 150, a crit deals 10 × 1.5
        // = 15, otherwise 10.
        attackpre.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
    }

    protected override void Skill(GameObject target)
    {
        skill();
    }

    public void skill()
    {
        Transform player = GameManager.Instance.player.transform;
        GameObject skillobj = Instantiate(skillpre, player.position, player.rotation);
        skillobj.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
    }
}
