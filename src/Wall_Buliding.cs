using UnityEngine;

// The wall building: while it stands the mobs attack it instead of the castle (wallbreak hidden).
// Enemy hitboxes take its hp; at 0 it falls until the next wave sets it up again.
public class Wall_Buliding : MonoBehaviour
{
    public float hp;
    public float Maxhp;
    public GameObject elepre;

    void OnEnable()
    {
        GameManager.Instance.wallbreak.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        Attack_Player attack = other.GetComponent<Attack_Player>();
        if (attack == null || hp <= 0)
            return;
        hp -= attack.damage;
        GameManager.Instance.Wallhpbar.fillAmount = hp / Maxhp;
        if (hp <= 0)
        {
            GameManager.Instance.wallbreak.SetActive(true);
            transform.parent.gameObject.SetActive(false);
        }
    }

    // Electric wall (Player.wallele): each swing of the hero shocks the mobs around the wall.
    public void elewall()
    {
        if (!gameObject.activeInHierarchy)
            return;
        GameObject ele = Instantiate(elepre, transform.position, transform.rotation);
        ele.GetComponent<attack_enemy>().damage = GameManager.Instance.player.Now_state.attackdamage;
    }
}
