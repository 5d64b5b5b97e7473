/*
 * Drives a companion that follows the player and shoots at the nearest spawned enemy. Update
 * either moves it toward the player or halts it, and adds to attackspeed while not attacking. Once
 * that timer passes attackspeedMax it starts attack_Co, which asks FindClosestEnemyInRange for a
 * target within dis. The attacking flag, held for 0.5 s by attack_Co, keeps Update from steering,
 * from adding to the timer and from starting another attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class this_Pet : MonoBehaviour
{
    public GameObject player;
    public Animator anim;
    public Rigidbody rb;
    public float dis;
    public float attackspeed;
    public float attackspeedMax;
    public bool attacking;
    public int followdis;
    public GameObject attackpre;
         private void Start()
    {
        player = GameManager.Instance.player.gameObject;
        rb = gameObject.GetComponent<Rigidbody>();
        // The Animator is expected on the first child, not on this object.
        anim = transform.GetChild(0).GetComponent<Animator>();
    }
    public IEnumerator attack_Co()
    {
        Transform target = FindClosestEnemyInRange(dis);
          if (target)
        {
            rb.linearVelocity = Vector3.zero;
            transform.rotation = Quaternion.LookRotation(new Vector3((target.position - transform.position).normalized.x, 0, (target.position - transform.position).normalized.z));
            attacking = true;
            // The timer restarts only when a target is found; with none in range it stays above
            // the limit, so a new search starts every frame until an enemy comes within dis.
            attackspeed = 0;
            GameObject pr = Instantiate(attackpre, transform.position + new Vector3(0, 1, 0), transform.rotation);
            anim.SetTrigger("attack");
            Vector3 shootingDir = target.position - transform.position;
            pr.GetComponent<Rigidbody>().AddForce(shootingDir.normalized * 500);
            // Damage is half the player's current attack, e.g. 40 becomes 20.
            pr.GetComponent<attack_enemy>().damage = player.GetComponent<Player>().Now_state.attackdamage *0.5f;
            yield return new WaitForSeconds(0.5f);
            attacking = false;
        }
    
    }
    void Update()
    {
            // Follows only beyond twice followdis: with followdis 3 it chases past 6 units at
            // speed 8 - 3 = 5, and stands still closer than that.
            if (Vector3.Distance(player.transform.position, transform.position) > followdis*2)
            {
            if (!attacking)
            {
                rb.linearVelocity = (player.transform.position - transform.position).normalized * (8 - followdis);
                anim.SetBool("Run", true);
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(new Vector3((player.transform.position - transform.position).normalized.x, 0, (player.transform.position - transform.position).normalized.z)), Time.deltaTime * 10);
            }
            }
            else
            {
            if (!attacking)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(new Vector3((player.transform.position - transform.position).normalized.x, 0, (player.transform.position - transform.position).normalized.z)), Time.deltaTime * 10);
            }
                
                // Inside the range the pet is stopped even while an attack is running.
                rb.linearVelocity = Vector3.zero;
                anim.SetBool("Run", false);
            }

        if (!attacking)
        {
            attackspeed += Time.deltaTime;
            if (attackspeed > attackspeedMax)
            {
                StartCoroutine("attack_Co");
            }
        }
    }
    public Transform FindClosestEnemyInRange(float dis = 0f)
    {
        List<GameObject> nearbyEnemies = GameManager.Instance.NowSpawnmobs;
        Transform closestEnemy = null;
        float closestDistance = Mathf.Infinity;

        if (nearbyEnemies != null)
        {
            foreach (GameObject enemy in nearbyEnemies)
            {
                float distance = Vector3.Distance(transform.position, enemy.transform.position);
                // dis is inclusive; with the default 0 only an enemy at the exact same position
                // matches, and a null list yields null.
                if (distance < closestDistance && distance <= dis)
                {
                    closestDistance = distance;
                    closestEnemy = enemy.transform;
                }
            }
        }

        return closestEnemy;
    }
}
