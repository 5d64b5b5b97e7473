/*
 * Makes a trigger volume act as an aura on Mob-tagged monsters. While one stays inside, the volume
 * either reapplies xstate through buff on every physics step, or, when thissix is set, holds
 * thisnotfating true and clears it on exit.
 */
using UnityEngine;

public class one_mob2_skill : MonoBehaviour
{
    public Xstate xstate;
    public bool thissix;
    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Mob"))
        {
            if (other.GetComponent<monster>() != null)
            {
                if (!thissix)
                {
                    other.GetComponent<monster>().buff(null, xstate);
                }
                else
                {
                    other.GetComponent<monster>().thisnotfating = true;
                }
            }
        }

    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Mob"))
        {
            if (other.GetComponent<monster>() != null && thissix)
            {
                other.GetComponent<monster>().thisnotfating = false;
            }
        }
    }
}
