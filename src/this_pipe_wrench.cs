/*
 * On contact with a Mob-tagged collider that has a monster, stuns it for fainting_Time and, when
 * thisshild is set, knocks it back along this object's forward.
 */
using UnityEngine;

public class this_pipe_wrench : MonoBehaviour
{
    public float fainting_Time;
    public bool thisshild;
    void OnTriggerEnter(Collider other) // 3D
    {

        if (other.gameObject.CompareTag("Mob") && other.GetComponent<monster>() != null)
        {
            other.GetComponent<monster>().faintingStart(fainting_Time);
            if(thisshild)
            StartCoroutine(other.GetComponent<monster>().nuckback(transform.forward, 800));
        }
    }
}
