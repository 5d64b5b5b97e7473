using UnityEngine;

// A curse field: mobs inside it get its xstate (a slow). The gravity risk's field (this_Gravit_C)
// holds the hero instead.
public class curseP : MonoBehaviour
{
    public bool this_Gravit_C;
    public Xstate xstate = new Xstate { state = new state(), buffname = "curseP", bufftimeMax = 0.5f };

    void OnTriggerStay(Collider other)
    {
        if (this_Gravit_C)
        {
            if (other.CompareTag("Player") && other.GetComponent<Player>() != null)
                other.GetComponent<Player>().buff(xstate: xstate);
        }
        else if (other.CompareTag("Mob") && other.GetComponent<monster>() != null)
        {
            other.GetComponent<monster>().buff(null, xstate);
        }
    }
}
