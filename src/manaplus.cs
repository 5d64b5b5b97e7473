/*
 * Passes each Unit-tagged collider entering the trigger to GameManager.ManaPlus with 0.1.
 */
using UnityEngine;

public class manaplus : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Unit"))
        {
            GameManager.Instance.ManaPlus(other.GetComponent<Unit>(), 0.1f);
        }
    }
}
