using UnityEngine;

// Shadow dragon: a unit that stays facing one way (thisSD) and repeats each attack of the hero
// with a shadow swing at his place (Player.attack calls skill()).
public class ShadowDragon : Unit
{
    public GameObject attackpre;
    public GameObject skillpre;

    void Awake()
    {
        thisSD = true;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GameManager.Instance.shadowDragons.Add(this);
    }

    void OnDisable()
    {
        GameManager.Instance.shadowDragons.Remove(this);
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
        Transform player = GameManager.Instance.player.transform;
        GameObject skillobj = Instantiate(skillpre, player.position, player.rotation);
        skillobj.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
    }
}
