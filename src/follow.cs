/*
 * Keeps this object on its target every frame. In plain mode it destroys itself once the target is
 * gone. In manabar mode it also shows the bronze, silver or gold object for the target Unit's
 * US.Lv, and hides itself while the target is inactive. With thismob set, it is also destroyed
 * when the target's monster reports die. Each frame it also resets every attack_enemy's damage
 * from the player's current attack.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;

public class follow : MonoBehaviour
{
    public GameObject target;
    public attack_enemy[] attack_Enemies;
    public Attack_Player[] attack_Player;
    private Player player;
    public float damage_Per;
    public bool thismanabar;
    public bool thismob;
    public bool upmanabar;
    public GameObject bronz;
    public GameObject silver;
    public GameObject gold;
    private Unit unit;
    void Start()
    {
        // target must be assigned before Start; unit stays null when the target has no Unit, and
        // the manabar branch uses it without a check.
        if(target.GetComponent<Unit>() != null)
        {
            unit =target.GetComponent<Unit>();
        }
        player = GameManager.Instance.player.GetComponent<Player>();
    }

    void Update()
    {
        if(!thismanabar)
        {
        if(target != null)
        {
            transform.position = target.transform.position;
        }
        else
        {
            Destroy(this.gameObject);
        }
        }
        else
        {
            if(target != null)
        {
            if(target.activeSelf)
            {
                switch (unit.US.Lv)
            {
                case 0:
                    bronz.SetActive(true);
                    silver.SetActive(false);
                    gold.SetActive(false);
                break;
                case 1:
                    bronz.SetActive(false);
                    silver.SetActive(true);
                    gold.SetActive(false);
                break;
                case 2:
                    bronz.SetActive(false);
                    silver.SetActive(false);
                    gold.SetActive(true);
                break;
                // Any other level leaves the three objects as they were.
                default: break;
                }
                // The conditional takes everything after the colon as its second branch, so the
                // offset is either one unit up or (0, 0.5, -0.8).
                transform.position = target.transform.position + (upmanabar ? Vector3.up : Vector3.zero + new Vector3(0, 0.5f, -0.8f));
            }
            else
            {
                // Once inactive this Update stops running, so the object does not bring itself
                // back when the target is reactivated.
                gameObject.SetActive(false)
                ;
            }
            
        }
        else
        {
            Destroy(this.gameObject);
        }
        }
        
        if(thismob && target != null && target.GetComponent<monster>() != null && target.GetComponent<monster>().die)
        {
            Destroy(this.gameObject);
        }
        if(attack_Enemies.Length != 0)
        {
            for(int i=0; i<attack_Enemies.Length; i++)
            {
                // With player attackdamage 40 and damage_Per 1.5, each gets 60; recomputed every
                // frame, so changes to the player's attack apply at once.
                attack_Enemies[i].damage = player.Now_state.attackdamage * damage_Per;
            }
        }
    }
}
