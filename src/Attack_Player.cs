using UnityEngine;

// An enemy hitbox: it damages the hero it touches. The castle and the wall building read it in
// their own trigger messages.
public class Attack_Player : MonoBehaviour
{
    public float damage;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && other.GetComponent<Player>() != null)
            other.GetComponent<Player>().damage_Calculate(gameObject, damage, true);
    }
}
