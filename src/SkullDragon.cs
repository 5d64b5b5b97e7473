using UnityEngine;

// Skull dragon: a unit that stays facing one way (thisSD) and shoots a skull at the nearest mob in
// range each time the hero attacks (Player.attack calls skill()).
public class SkullDragon : Unit
{
    public GameObject attackpre;

    void Awake()
    {
        thisSD = true;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GameManager.Instance.skullDragons.Add(this);
    }

    void OnDisable()
    {
        GameManager.Instance.skullDragons.Remove(this);
    }

    protected override void Attack(GameObject target)
    {
        anim.SetTrigger("Attack");
        GameObject shot = Instantiate(attackpre, transform.position + new Vector3(0, 1, 0), transform.rotation);
        shot.GetComponent<Homing>().target = target.transform;
        shot.GetComponent<Homing>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
    }

    protected override void Skill(GameObject target)
    {
        skill();
    }

    public void skill()
    {
        Transform target = FindClosestEnemyInRange();
        if (target != null)
            Attack(target.gameObject);
    }
}
