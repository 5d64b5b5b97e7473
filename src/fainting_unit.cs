/*
 * Stuns Unit-tagged colliders staying in this trigger, pushes Player-tagged rigidbodies away on
 * entry when thistenbossskill is set, and destroys itself once its root monster dies unless
 * bossskill is set.
 */
using UnityEngine;

public class fainting_unit : MonoBehaviour
{
    public bool bossskill = false;
    public bool thistenbossskill = false;
    /// <summary>
    /// Runs every physics step while overlapping, so faintingStart(2.0f) repeats as long as a unit
    /// stays inside.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("Unit") == true)
        {
            other.GetComponent<Unit>().faintingStart(2.0f);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (thistenbossskill == true && other.CompareTag("Player") == true)
        {
            other.GetComponent<Rigidbody>().AddForce((other.transform.position - transform.position).normalized * 500);
        }
    }
    private void Update()
    {
        if (bossskill == false && transform.root.GetComponent<monster>() != null && transform.root.GetComponent<monster>().die == true)
        {
            Destroy(this.gameObject);
        }
    }
}
