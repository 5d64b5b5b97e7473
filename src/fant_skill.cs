/*
 * Refills the mana of any Unit-tagged collider inside this trigger by plusmana of its maximum per
 * second, so 0.05 of 200 gives 10 per second, and refreshes its manabar when one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class fant_skill : MonoBehaviour
{
    public float plusmana;
    private void OnTriggerStay(Collider other) 
    {
        if(other.CompareTag("Unit"))
        {
            other.GetComponent<Unit>().mana += other.GetComponent<Unit>().Now_state.mana * plusmana * Time.deltaTime;
            if(other.GetComponent<Unit>().manabar != null)
            {
                other.GetComponent<Unit>().manabar.fillAmount = other.GetComponent<Unit>().mana / other.GetComponent<Unit>().Now_state.mana;
            }
        }
    }
}
