/*
 * Runs an auto-firing tower: cooldown time builds up in Update, and once it reaches AttackCool_Max
 * the tower picks the nearest enemy within dis from GameManager's spawned list, turns thePo toward
 * it with a DOTween look and fires. Attack plays a short recoil on thePo's first child and, when
 * that completes, spawns a projectile chosen by thisname: a Homing shot locked on the target, a
 * physics shot pushed by force, or an object spawned on the target. attacknow holds the cooldown
 * from the moment a target is chosen until the shot spawns. OnEnable registers some tower names
 * with GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Tower : MonoBehaviour
{
    public GameObject Towerpre, towerboom, thePo;
    public float AttackDamage;
    public float AttackCool = 0, AttackCool_Max = 1;
    public float dis = 20;
    public bool attacknow=false;
    public GameObject Spawnpos;
    public string thisname;

    /// <summary>
    /// Enabling any tower hides GameManager's Towerbreak object; three names also set a GameManager
    /// flag or hand this tower to the player.
    /// </summary>
    private void OnEnable()
    {
        GameManager.Instance.Towerbreak.SetActive(false);
        switch (thisname)
        {
            case "결속의 첨탑":
                GameManager.Instance.Tower_Same = true;
                break;
            case "귀환의 첨탑":
                GameManager.Instance.Tower_G = true;
                break;
            case "은하의 첨탑":
                GameManager.Instance.player.Tower_sliverha = this.gameObject;
                break;
            default:
                break;
        }
    }
    void Update()
    {
        // Cooldown only accumulates while no attack is in flight, so the turn and recoil tweens
        // don't count toward the next shot.
        if (attacknow == false)
        {
            AttackCool += Time.deltaTime;

        }
        // With no enemy in range AttackCool stays at or above the maximum, so the search repeats
        // every frame and fires as soon as one comes close.
        if (AttackCool >= AttackCool_Max)
        {
            Transform target = FindClosestEnemyInRange();
            if (target != null)
            {
                attacknow = true;
                AttackCool = 0;
                // The look point takes the turret's own height, so thePo turns toward the target's
                // ground position instead of tilting toward it; the turn lasts 0.1 s.
                thePo.transform.DOLookAt(new Vector3(target.position.x, thePo.transform.position.y, target.position.z), 0.1f,AxisConstraint.None).OnComplete(() =>
                {
                    // A target destroyed during the turn gets no shot, and the tower looks again.
                    if (target == null)
                    {
                        attacknow = false;
                        return;
                    }
                    Attack(target);
                });
            }
            
        }

    }
    /// <summary>
    /// Spawns towerboom on the tower at 1x the player's attack damage, unlike the regular shots.
    /// </summary>
    public void sliverha()
    {
        GameObject boom = Instantiate(towerboom, this.transform.position, Quaternion.identity);
        boom.GetComponent<attack_enemy>().damage = GameManager.Instance.player.Now_state.attackdamage;
    }
    public void Attack(Transform target)
    {
        Vector3 originalLocalPos = thePo.transform.GetChild(0).localPosition;
        // Damage is recalculated on every shot from the player's current attack: 2x normally and
        // 4x for the dark tower, e.g. attack 10 gives 20 or 40.
        AttackDamage = GameManager.Instance.player.Now_state.attackdamage*2;
        Vector3 attackdir= (target.transform.position - this.transform.position).normalized;
        // The y part is zeroed after normalizing, so the flat direction is shorter than 1 when the
        // target sits higher or lower; e.g. (0.6, 0.8, 0) becomes (0.6, 0, 0) and the 800 force
        // below becomes 480.
        attackdir = new Vector3(attackdir.x, 0, attackdir.z);
        if (thisname == "어둠의 첨탑")
        {
            AttackDamage *= 2;
        }
        
        // The first child moves back 1 unit on its local z in 0.01 s as recoil; the shot spawns
        // when that finishes and the child then returns over 0.2 s.
        thePo.transform.GetChild(0).DOLocalMove(originalLocalPos + new Vector3(0, 0, -1),0.01f).OnComplete(() =>
        {
            switch (thisname)
            {
                case "첨탑":
                    GameObject spireShot = Instantiate(Towerpre, Spawnpos.transform.position, transform.rotation);
                    spireShot.GetComponent<Homing>().target = target.transform;
                    spireShot.GetComponent<Homing>().damage = AttackDamage;
                    attacknow = false;
                    break;
                case "어둠의 첨탑":
                    GameObject darkShot = Instantiate(Towerpre, Spawnpos.transform.position, transform.rotation);
                    darkShot.GetComponent<Homing>().target = target.transform;
                    darkShot.GetComponent<Homing>().damage = AttackDamage;
                    attacknow = false;
                    break;
                case "용의 첨탑":
                    GameObject dragonShot = Instantiate(Towerpre, Spawnpos.transform.position, transform.rotation);
                    dragonShot.GetComponent<Homing>().target = target.transform;
                    dragonShot.GetComponent<Homing>().damage = AttackDamage;
                    attacknow = false;
                    break;
                case "마법의 첨탑":
                    // Physics shots spawn with the turret's rotation and are pushed along the
                    // flattened direction; homing shots use the tower's rotation and get the
                    // target to steer toward.
                    GameObject magicShot = Instantiate(Towerpre, Spawnpos.transform.position, thePo.transform.rotation);
                    magicShot.GetComponent<attack_enemy>().damage = AttackDamage;
                    magicShot.GetComponent<Rigidbody>().AddForce(attackdir*800);
                    attacknow = false;
                    break;
                case "천문학자의 첨탑":
                    GameObject astronomerShot = Instantiate(Towerpre, Spawnpos.transform.position, transform.rotation);
                    astronomerShot.GetComponent<Homing>().target = target.transform;
                    astronomerShot.GetComponent<Homing>().damage = AttackDamage;
                    attacknow = false;
                    // These towers add to the hero'deepSeaShot skill cooldown fields on every shot (+1 here,
                    // +2 for the star tower).
                    GameManager.Instance.player.Solar_Qskill_cool+=1;
                    GameManager.Instance.player.Solar_Mouseskill_cool += 1;
                    GameManager.Instance.player.Luna_Qskill_cool += 1;
                    GameManager.Instance.player.Luna_Mouseskill_cool += 1;
                    break;
                case "악몽의 첨탑":
                    GameObject nightmareShot = Instantiate(Towerpre, Spawnpos.transform.position, transform.rotation);
                    nightmareShot.GetComponent<Homing>().target = target.transform;
                    nightmareShot.GetComponent<Homing>().damage = AttackDamage;
                    attacknow = false;
                    break;
                case "심해의 첨탑":
                    GameObject deepSeaShot = Instantiate(Towerpre, Spawnpos.transform.position, thePo.transform.rotation);
                    deepSeaShot.GetComponent<attack_enemy>().damage = AttackDamage;
                    attacknow = false;
                    break;
                case "고룡의 첨탑":
                    // This shot spawns directly on the target's position instead of at Spawnpos.
                    GameObject elderDragonShot = Instantiate(Towerpre, target.transform.position, Quaternion.identity);
                    elderDragonShot.GetComponent<attack_enemy>().damage = AttackDamage;
                    attacknow = false;
                    break;
                case "비룡의 첨탑":
                    GameObject wyvernShot = Instantiate(Towerpre, Spawnpos.transform.position, transform.rotation);
                    wyvernShot.GetComponent<Homing>().target = target.transform;
                    wyvernShot.GetComponent<Homing>().damage = AttackDamage;
                    attacknow = false;
                    break;
                case "귀환의 첨탑":
                    GameObject returnShot = Instantiate(Towerpre, Spawnpos.transform.position, thePo.transform.rotation);
                    returnShot.GetComponent<attack_enemy>().damage = AttackDamage;
                    returnShot.GetComponent<Rigidbody>().AddForce(attackdir * 800);
                    attacknow = false;
                    break;
                case "결속의 첨탑":
                    GameObject bondShot = Instantiate(Towerpre, Spawnpos.transform.position, thePo.transform.rotation);
                    bondShot.GetComponent<attack_enemy>().damage = AttackDamage;
                    bondShot.GetComponent<Rigidbody>().AddForce(attackdir * 800);
                    attacknow = false;
                    break;
                case "은하의 첨탑":
                    GameObject galaxyShot = Instantiate(Towerpre, Spawnpos.transform.position, transform.rotation);
                    galaxyShot.GetComponent<Homing>().target = target.transform;
                    galaxyShot.GetComponent<Homing>().damage = AttackDamage;
                    attacknow = false;
                    GameManager.Instance.player.Solar_Qskill_cool += 1;
                    GameManager.Instance.player.Solar_Mouseskill_cool += 1;
                    GameManager.Instance.player.Luna_Qskill_cool += 1;
                    GameManager.Instance.player.Luna_Mouseskill_cool += 1;
                    break;
                case "별의 첨탑":
                    GameObject Star = Instantiate(Towerpre, Spawnpos.transform.position, transform.rotation);
                    Star.GetComponent<Homing>().target = target.transform;
                    Star.GetComponent<Homing>().damage = AttackDamage;
                    attacknow = false;
                    GameManager.Instance.player.Solar_Qskill_cool += 2;
                    GameManager.Instance.player.Solar_Mouseskill_cool += 2;
                    GameManager.Instance.player.Luna_Qskill_cool += 2;
                    GameManager.Instance.player.Luna_Mouseskill_cool += 2;
                    break;

                default:
                    break;
            }
            // Runs after every case, including names with no shot, so the recoil is always undone.
            thePo.transform.GetChild(0).DOLocalMove(originalLocalPos, 0.2f);
        });

    }
    
    public Transform FindClosestEnemyInRange()
    {
        // Linear scan over the spawned enemies that keeps the nearest one with distance at most
        // dis; a tie keeps the earlier entry because the comparison is strict. Example with dis
        // 20: enemies at 25 and 12 return the one at 12; a null list or none in range gives null.
        List<GameObject> enemies = GameManager.Instance.NowSpawnmobs;
        Transform closestEnemy = null;
        float closestDistance = Mathf.Infinity;
        if (enemies != null)
        {
            foreach (GameObject enemy in enemies)
            {
                float distance = Vector3.Distance(transform.position, enemy.transform.position);

                // 가장 가까운 적 업데이트
                if (distance < closestDistance && distance <= dis)
                {
                    closestDistance = distance;
                    closestEnemy = enemy.transform;
                }
            }
            return closestEnemy;
        }
        return closestEnemy;

    }
}
