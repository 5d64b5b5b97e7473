using UnityEngine;

// A shot that flies onto its target in moveDuration seconds, follows it while it moves and hits it.
public class Homing : MonoBehaviour
{
    public Transform target;
    public float damage;
    public float moveDuration = 0.2f;
    Vector3 startpos;
    float time;

    void Start()
    {
        startpos = transform.position;
    }

    void Update()
    {
        // The target is gone: the shot is spent.
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        time += Time.deltaTime;
        float rate = moveDuration > 0 ? time / moveDuration : 1;
        transform.position = Vector3.Lerp(startpos, target.position, rate);
        transform.LookAt(target);
        if (rate < 1)
            return;

        // Shots whose damage comes from des (damage 0 here) only fly.
        monster mob = target.GetComponent<monster>();
        if (mob != null && damage > 0)
            mob.damage_Calculate(gameObject, damage);
        Destroy(gameObject);
    }
}
