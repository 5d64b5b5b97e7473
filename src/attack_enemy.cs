using UnityEngine;

// A hitbox of the hero or a unit: it damages every monster that it touches.
public class attack_enemy : MonoBehaviour
{
    public float damage;
    public bool knockback = true;
    // Stay hitboxes hit once a second while the mob stays inside instead of once on entry.
    public bool staydamage;
    // Set from NewItem_Curse: each hit also slows the mob.
    public bool newcurse;

    void OnTriggerEnter(Collider other)
    {
        monster mob = other.GetComponent<monster>();
        if (!other.CompareTag("Mob") || mob == null)
            return;

        if (staydamage)
            mob.Stay_damage_CalculateCo_Start(gameObject, damage);
        else
            mob.damage_Calculate(gameObject, damage);

        if (knockback)
        {
            Vector3 dir = other.transform.position - transform.position;
            dir.y = 0;
            // Run on the mob, so the push still ends if this hitbox is destroyed first.
            mob.StartCoroutine(mob.nuckback(dir.normalized, 800));
        }
        if (newcurse)
            GameManager.Instance.slow(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        monster mob = other.GetComponent<monster>();
        // The count check keeps Stop from throwing when no stay damage runs on this mob.
        if (staydamage && other.CompareTag("Mob") && mob != null && mob.runningCoroutine.Count > 0)
            mob.Stay_damage_CalculateCo_Stop();
    }
}
