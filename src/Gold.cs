/*
 * A pickup that, one second after spawning, enables its collider and homes toward the player
 * within 7 units; on touching the player it pays gold from GameManager's shared budget or grants
 * jam, may spawn an explosion, then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
public class Gold : MonoBehaviour
{

    Transform player;    
    public float Gold_P;
    public float speed;
    public bool nowGo;
    public bool boom;
    public GameObject boompre;
    public bool jam;
    public bool storeskill;
    void Start()
    {
        player = GameManager.Instance.player.transform;
       
        // Homing and pickup start only once Goldstart runs after this delay.
        Invoke("Goldstart", 1f);

    }
    public void Goldstart()
    {
        GetComponent<Collider>().enabled = true;
        nowGo = true;
    }
    private void Update()
    {
        if (Vector3.Distance(player.position, this.transform.position) < 7 && nowGo)
        {
            this.transform.Translate((player.position - this.transform.position).normalized * speed * Time.deltaTime);
        }

        // While storeonCheck is set, every pickup is pulled at 30 units per second at any
        // distance, on top of the homing above.
        if (GameManager.Instance.storeonCheck)
        {
            this.transform.Translate((player.position - this.transform.position).normalized * 30 * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (jam == false)
            {
                if (GameManager.Instance.storemanMax > 0)
                {
                    // Clamps the payout to what is left: budget 3 and Gold_P 5 pays 3 and leaves
                    // 0.
                    if(GameManager.Instance.storemanMax- Gold_P <0)
                    {
                        Gold_P = GameManager.Instance.storemanMax;
                    }

                    GameManager.Instance.storemanMax -= Gold_P;

                    GameManager.Instance.Goldset(Gold_P, this.gameObject);

                    if(storeskill)
                    {
                        GameManager.Instance.newStoremanCount++;
                        // Every 100th storeskill pickup converts into one jam and restarts the
                        // count.
                        if (GameManager.Instance.newStoremanCount >= 100)
                        {
                            GameManager.Instance.newStoremanCount = 0;
                            GameManager.Instance.JamSet(1, null);
                        }
                    }
                }
            }
            else if (GameManager.Instance.MaxJam > 0)
            {

                GameManager.Instance.MaxJam--;
                GameManager.Instance.JamSet(1, null);
            
            }
            if(boom)
            {
                // Explosion damage is 1% of current Gold, e.g. 500 gold gives 5.
                Instantiate(boompre, transform.position,transform.rotation).GetComponent<attack_enemy>().damage = GameManager.Instance.Gold*0.01f;             
            }
            Destroy(this.gameObject);
           
        }
        
    }
}
