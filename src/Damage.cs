using UnityEngine;

// Damage of the hero's swing hitboxes (tag "Player_Attack"); monster.OnTriggerEnter reads it.
public class Damage : MonoBehaviour
{
    public float damage;
}
