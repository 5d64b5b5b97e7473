using System.Collections;
using System.Linq;
using UnityEngine;

// A unit's shot that the hero's swing knocks back along his facing (situation.Bounce items act then).
public class bounceObj : MonoBehaviour
{
    // Bounces left; the items act on the last one (maxcount 0 after it).
    public int maxcount = 1;
    public float addpower = 3500;
    public bool notbounce;
    // Guided (유도): a bounce aims at the nearest mob instead of the hero's facing.
    public bool thisudo;
    // Set from NewItem_Maintenance: each bounce drops the mechanic effect.
    public bool newMaintenance;
    Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player_Attack") || notbounce || maxcount <= 0)
            return;
        maxcount--;

        Vector3 dir = GameManager.Instance.player.transform.forward;
        GameObject mob = thisudo ? GameManager.Instance.NowSpawnmobs.OrderBy(m => Vector3.Distance(m.transform.position, transform.position)).FirstOrDefault() : null;
        if (mob != null)
            dir = mob.transform.position - transform.position;
        dir.y = 0;
        transform.rotation = Quaternion.LookRotation(dir);

        // Items first, so a changed addpower already counts for this bounce.
        foreach (item haveitem in ItemManager.Instance.haveitems)
        {
            if (haveitem.situation == situation.Bounce)
                ItemManager.Instance.itemPower(haveitem, situation.Bounce, this);
        }
        rb.linearVelocity = Vector3.zero;
        rb.AddForce(transform.forward * addpower);

        if (newMaintenance)
            Instantiate(GameManager.Instance.Maintenance_P, transform.position, transform.rotation);
    }

    // NewItem_JealousSoul: the shot turns back to target and can be knocked back again.
    public void jealous_Newitem(GameObject target)
    {
        StartCoroutine(jealous(target));
    }

    IEnumerator jealous(GameObject target)
    {
        yield return new WaitForSeconds(0.5f);
        notbounce = false;
        if (target != null)
        {
            Vector3 dir = target.transform.position - transform.position;
            dir.y = 0;
            rb.linearVelocity = dir.normalized * rb.linearVelocity.magnitude;
        }
    }
}
