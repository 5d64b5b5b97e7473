/*
 * Turns to face the player every frame and fires attackpre once, with force 300 forward, on the
 * first Update where attack is false.
 */
using UnityEngine;

public class Tutorialmob : MonoBehaviour
{
    public GameObject attackpre;
    public bool attack;

    void Update()
    {
        transform.LookAt(GameManager.Instance.player.transform.position);
        if (!attack)
        {
            attack = true;
            GameObject go = Instantiate(attackpre, transform.position, transform.rotation);
            go.GetComponent<Rigidbody>().AddForce(go.transform.forward * 300f);
        }
    }
}
