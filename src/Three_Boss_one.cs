/*
 * Keeps spawning damage areas at a moving object's position and removes the object once no spawned
 * mobs remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Three_Boss_one : MonoBehaviour
{
    public float damage;
    public GameObject skillonepre;
    public bool thisunit;
    void Start()
    {
        StartCoroutine("Signdamage");
    }
    public void Update()
    {
        if (GameManager.Instance.NowSpawnmobs.Count <= 0)
        {
            Destroy(gameObject);
        }
    }
    IEnumerator Signdamage()
    {
        while(true)
        {
            // Subtracting (0,-2,0) places each spawn 2 units above this object.
            GameObject go = Instantiate(skillonepre, transform.position-new Vector3(0,-2,0) , transform.rotation);
            go.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
            // thisunit chooses whether the spawn hurts the player or enemies, and also its rate:
            // every 0.05 s or 0.1 s.
            if (!thisunit)
            {
                go.GetComponent<Attack_Player>().damage = damage;
            }
            else
            {
                go.GetComponent<attack_enemy>().damage = damage;
            }
            yield return new WaitForSeconds(!thisunit ? 0.05f : 0.1f);
        }
        
    }
}
