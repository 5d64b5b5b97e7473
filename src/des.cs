/*
 * Configurable lifetime and follow-up behaviour for spawned objects, driven by inspector flags. On
 * enable it schedules deactivation and collider switching. When startdes is set, Update counts
 * toward destime and then destroys the object; dungun objects also chase a nearby player.
 * OnDestroy spawns the despre follow-up, setting its damage, scale or rotation by flag, or fires
 * it at the nearest mob for slayer. Trigger contacts with mobs, castle, player or walls can end
 * the object early, and ondis runs whenever it is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class des : MonoBehaviour
{
    public bool dungun;
    public bool slayer;
    public float desprescale = 1;
    public float destime;
    public float offtime;
    public float colofftime;
    public float colontime;
    public bool startdes;
    public bool startoff;
    public bool triDes;
    public bool thiscoloff;
    public bool startcolon;
    public bool walldes;
    public float damage;
    public GameObject despre;
    public bool tower;
    public bool towertwo;
    public bool The_afterlife;
    public bool playerposSpawn;
    public bool bigbig;
    public bool four_mob;
    public float icedamage;
    public bool seven_mob;
    public bool tenmob;
    public GameObject storeone;
    public GameObject storetwo;
    public UnityEvent ondis;
    public bool thisweapon;
    public int weaponcount;
    public bool thishal;
    public bool thispo;
    /// <summary>
    /// Set when a dungun object runs out its destime, so its OnDestroy returns without spawning
    /// anything.
    /// </summary>
    bool thisnot_hitplayer;
    /// <summary>
    /// Cached in Start from GameManager; dungun objects read it every frame, so they expect a
    /// GameManager when they start.
    /// </summary>
    GameObject player;
    private void OnEnable()
    {
        // Timers are scheduled on every enable, so a reused object re-arms them each time it is
        // activated.
        if (startoff)
        {
            Invoke("thisoff", offtime);
        }
        if(thiscoloff)
        {
            Invoke("thiscoloffin", colofftime);
        }
        if (startcolon)
        {
            Invoke("thiscolonin", colontime);
        }
    }
    public void thiscolonin()
    {
        GetComponent<Collider>().enabled = true;
    }
    // Start is called before the first frame update
    void Start()
    {
        if (bigbig)
        {
            StartCoroutine("bigbigCO");
        }
        if(storeone!=null)
        {
            // Random.value lies between 0 and 1, giving each store object roughly an even chance;
            // storetwo must be set whenever storeone is.
            if (Random.value >= 0.5f)
                storeone.SetActive(true);
            else
                storetwo.SetActive(true);
        }
        if(GameManager.Instance!=null)
        {
            player = GameManager.Instance.player.gameObject;
        }
    }
    /// <summary>
    /// Runs until the object is disabled or destroyed, growing by 1.87% every 0.1 s, about
    /// 1.0187^10 ≈ 1.2 times per second.
    /// </summary>
    public IEnumerator bigbigCO()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.1f);
            transform.localScale *= 1.0187f;
        }
    }
    /// <summary>
    /// Counts only while startdes is set, measured from the first frame.
    /// </summary>
    float timecheck;
    // Update is called once per frame
    void Update()
    {
        if (startdes)
        {
            timecheck += Time.deltaTime;
            // Once timecheck reaches destime, checkstay runs every frame until the delayed Destroy
            // takes effect 0.1 s later.
            if (destime <= timecheck)
            {
                if (dungun)
                {
                    thisnot_hitplayer = true;
                }
                checkstay();
            }
        }
        if (dungun)
        {
            // Within 7 units of the player it moves toward them at 10 units per second in world
            // space.
            if (Vector3.Distance(player.transform.position, transform.position) < 7)
                transform.Translate((player.transform.position-transform.position).normalized*10*Time.deltaTime, Space.World);
        }
    }
    public void checkstay()
    {
        // Objects dealing damage over time are lifted 1000 units first, so they leave whatever
        // they overlap before the 0.1 s destroy delay ends.
        if(GetComponent<attack_enemy>()!=null && GetComponent<attack_enemy>().staydamage)
        {
            transform.position += new Vector3(0,1000,0);
        }
        Destroy(gameObject,0.1f);
    }
    public void thiscoloffin()
    {
        GetComponent<Collider>().enabled = false;
    }
    public void thisoff()
    {
        
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Destroys after destime without the lift in checkstay and without setting thisnot_hitplayer,
    /// so the follow-up still spawns.
    /// </summary>
    public void thisdes()
    {
        Destroy(gameObject, destime);
    }


    private void OnDestroy()
    {
        if (thisnot_hitplayer)
            return;
        if (!slayer&&despre!=null)
        {
            // Tower follow-ups take damage from this object's Homing component: 30% for tower and
            // 60% for towertwo. Example: 50 becomes 15 or 30.
            if (tower)
            {
                GameObject followup = Instantiate(despre, transform.position, Quaternion.identity);
                followup.GetComponent<attack_enemy>().damage = GetComponent<Homing>().damage * 0.3f;
            }
            else if (towertwo)
            {
                GameObject followup = Instantiate(despre, transform.position, Quaternion.identity);
                followup.GetComponent<attack_enemy>().damage = GetComponent<Homing>().damage * 0.6f;
            }
            else if (!playerposSpawn)
            {
                if (!seven_mob && !tenmob)
                {
                    
                    GameObject followup = Instantiate(despre, transform.position, Quaternion.identity);
                    if (thishal)
                    {
                        followup.transform.rotation = GameManager.Instance.player.transform.rotation;
                        if (GameManager.Instance.NewItem_Dungeon)
                            followup.transform.localScale *= 3;
                    }
                    if (thisweapon)
                    {
                        // weaponcount picks which child of the follow-up's first child is shown.
                        followup.transform.GetChild(0).GetChild(weaponcount).gameObject.SetActive(true);
                        if (GameManager.Instance.NewItem_Dungeon)
                            followup.transform.localScale *= 3;
                    }
                    // The follow-up's component decides the setup. An attack_enemy is doubled for
                    // The_afterlife, then multiplied by desprescale, and takes this object's
                    // damage. A dungun source doubles it again for each checked 던전 synergy entry.
                    // Example: damage 10 with one active entry gives 20.
                    if (followup.GetComponent<attack_enemy>() != null)
                    {
                        if (The_afterlife) followup.transform.localScale *= 2f;
                        followup.transform.localScale *= desprescale;
                        followup.GetComponent<attack_enemy>().damage = damage;
                        if (dungun)
                        {
                            foreach (synergyteam synergy in GameManager.Instance.synergyteams)
                            {
                                if (synergy.team == team.던전)
                                {
                                    if (synergy.check)
                                    {
                                        followup.GetComponent<attack_enemy>().damage *= 2f;
                                    }
                                }
                            }
                        }
                    }
                    else if (followup.GetComponent<Attack_Player>() != null)
                    {
                        // Four_mob sets the follow-up's Attack_Player damage to icedamage;
                        // otherwise it keeps its prefab value.
                        if (four_mob)
                            followup.GetComponent<Attack_Player>().damage = icedamage;
                    }
                    else
                    {
                        if (tenmob)
                        {
                            GameObject followup2 = Instantiate(despre, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
                            followup2.GetComponent<Attack_Player>().damage = GetComponent<monster>().Now_state.attackdamage;
                        }
                    }
                }
                // Fires four copies 90° apart, 1 unit up, each pushed forward with force 200 and
                // carrying the monster's current attack damage.
                if (seven_mob)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        GameObject followup = Instantiate(despre, transform.position + new Vector3(0, 1, 0), Quaternion.Euler(0, 90 * i, 0));

                        followup.GetComponent<Attack_Player>().damage = GetComponent<monster>().Now_state.attackdamage;
                        followup.GetComponent<Rigidbody>().AddForce(followup.transform.forward * 200);
                    }

                }
            }
            else
            {
                // Spawned as a child of the player, so it follows the player.
                if (GameManager.Instance.player != null)
                {
                    Instantiate(despre, GameManager.Instance.player.transform);
                }
            }
        }
        // Launches the follow-up 1 unit up, facing the direction targetfind returns, with force
        // 2500 and this object's damage, plus the same Dungeon scale and synergy doubling as
        // above.
        if (slayer)
        {
            Vector3 nearpos = targetfind(gameObject);
            GameObject followup = Instantiate(despre, transform.position + new Vector3(0, 1, 0), Quaternion.LookRotation(nearpos));
            followup.GetComponent<Rigidbody>().AddForce(followup.transform.forward * 2500);
            followup.GetComponent<attack_enemy>().damage = damage;
            if (GameManager.Instance.NewItem_Dungeon)
                followup.transform.localScale *= 3;
            if (dungun)
            {
                foreach (synergyteam synergy in GameManager.Instance.synergyteams)
                {
                    if (synergy.team == team.던전)
                    {
                        if (synergy.check)
                        {
                            followup.GetComponent<attack_enemy>().damage *= 2f;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts from the first entry of NowSpawnmobs and switches to any mob nearer to this object,
    /// but only while the current pick is not obj. Returns the unit direction to the pick, or this
    /// object's forward when no mobs are listed.
    /// </summary>
    public Vector3 targetfind(GameObject obj)
    {
        if (GameManager.Instance.NowSpawnmobs.Count > 0)
        {
            GameObject nearobj = GameManager.Instance.NowSpawnmobs[0];

            foreach (GameObject mob in GameManager.Instance.NowSpawnmobs)
            {
                if (nearobj != obj && Vector3.Distance(transform.position, nearobj.transform.position) > Vector3.Distance(transform.position, mob.transform.position))
                {
                    nearobj = mob;
                }
            }
            return (nearobj.transform.position - transform.position).normalized;
        }

        return transform.forward;

    }
    private void OnTriggerEnter(Collider other)
    {
        // Destroying here still runs OnDestroy, so hitting a mob also spawns the follow-up.
        if (damage > 0 && other.CompareTag("Mob") && !thispo)
        {
            Destroy(gameObject);
        }
        if (triDes)
        {
            if (other.CompareTag("castle") || (other.CompareTag("Player")))
            {
                Destroy(gameObject);
            }

        }
        if (walldes)
        {
            if (other.CompareTag("Wall"))
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Runs on every disable, including thisoff and destruction of an active object, since Unity
    /// calls OnDisable before OnDestroy.
    /// </summary>
    private void OnDisable()
    {
        ondis.Invoke();
    }
}
