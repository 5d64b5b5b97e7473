/*
 * Fragment released by twojinskilltwo. When a Player_Attack collider touches it, it fires one pre
 * shot away from the player and destroys itself, so each fragment fires once.
 */
using UnityEngine;

public class Twojinskilltwo_1 : MonoBehaviour
{
    public float damage;
    public GameObject pre;
    public bool The_afterlife;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player_Attack"))
        {
            // The direction from the player is flattened to the ground plane, then turned by an
            // integer random yaw from -30 to 29, and the shot spawns at height 1.
            Vector3 dir = transform.position - GameManager.Instance.player.transform.position;
            dir = new Vector3(dir.x, 0, dir.z);
            Quaternion quaternion = Quaternion.LookRotation(dir) * Quaternion.Euler(0, Random.Range(-30, 30), 0);
            GameObject shot = Instantiate(pre, new Vector3(transform.position.x, 1, transform.position.z), quaternion);
            if (The_afterlife)
            {
                shot.transform.localScale = shot.transform.localScale * 2;
            }
            shot.GetComponent<Rigidbody>().AddForce(shot.transform.forward * 250);
            shot.GetComponent<twojinawl>().damage = damage;
            // Shots from fragments get notbounce set; with the JealousSoul item, jealous_Newitem
            // is also called with the player.
            shot.GetComponent<bounceObj>().notbounce = true;
            if (GameManager.Instance.NewItem_JealousSoul)
            {
                shot.GetComponent<bounceObj>().jealous_Newitem(GameManager.Instance.player.gameObject);
            }
            Destroy(this.gameObject);
        }
    }
}
