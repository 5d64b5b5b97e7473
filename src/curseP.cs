using UnityEngine;

// A curse field. The gravity risk's field (this_Gravit_C, GameManager.Gravite) holds the hero: while he stays
// inside he gets its xstate (speed times gravit_C), which lapses shortly after he leaves.
public class curseP : MonoBehaviour
{
    public bool this_Gravit_C;
    public Xstate xstate = new Xstate { state = new state(), buffname = "curseP", bufftimeMax = 0.5f };

    void OnTriggerStay(Collider other)
    {
        if (this_Gravit_C && other.CompareTag("Player") && other.GetComponent<Player>() != null)
            other.GetComponent<Player>().buff(xstate: xstate);
    }
}
