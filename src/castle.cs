using UnityEngine;

// The castle the mobs attack: enemy hitboxes take its hp, and the game is lost at 0.
public class castle : MonoBehaviour
{
    public float hp;
    public float hpMax;

    void Start()
    {
        hp = hpMax;
    }

    void OnTriggerEnter(Collider other)
    {
        Attack_Player attack = other.GetComponent<Attack_Player>();
        if (attack == null)
            return;
        float damage = attack.damage;
        // Castle_Hit items may change the damage (the shield passes it on to the hero).
        foreach (item haveitem in ItemManager.Instance.haveitems)
        {
            if (haveitem.situation == situation.Castle_Hit)
                damage = ItemManager.Instance.itemPower(haveitem, situation.Castle_Hit, null, null, damage);
        }
        hp -= damage;
        if (hp <= 0)
            GameManager.Instance.GameOver();
    }
}
