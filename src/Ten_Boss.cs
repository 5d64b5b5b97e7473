/*
 * Drives a two-phase boss built on Boss. Startpatton runs while the object is enabled and, once a
 * second, fires homing projectiles whenever the player is farther than disCount. skillone to
 * skillfour are public attacks that spawn prefabs carrying Now_state.attackdamage, and they switch
 * to phase-two prefabs and counts when twopage is set. Die is reached twice: the call in phase one
 * stages a transition that freezes the boss, swaps its animator and refills HP, and a later call
 * in phase two runs the real death and rewards. The flags twopage, twopageing and die carry state
 * between these calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class Ten_Boss : Boss
{
    public GameObject skillonepre;
    public GameObject skilltwopre;
    public GameObject skilltwopre_slash;
    public GameObject skillthreepre;
    public GameObject skillfourpre;

    public GameObject skillonepre_two;
    public GameObject skilltwopre_two;
    public GameObject skilltwopre_slash_two;
    public GameObject skillthreepre_two;
    public GameObject skillfourpre_two;

    public GameObject Dash;
    /// <summary>
    /// Prefab spawned above the boss during the phase change; Die tweens particle systems on its
    /// first child and on that child's first child.
    /// </summary>
    public GameObject blackhole_twopage;
    /// <summary>
    /// Set by the first Die call; from then on every attack picks its phase-two variant.
    /// </summary>
    public bool twopage;
    /// <summary>
    /// Animator object that replaces anim once the phase-change black hole has finished growing.
    /// </summary>
    public Animator anim_twopage;
    public IEnumerator Startpatton()
    {
        // The first distance check comes 4 seconds after start: 3 here plus the 1 at the top of
        // the loop.
        yield return new WaitForSeconds(3);
        while (true)
        {
            yield return new WaitForSeconds(1);
            // Only distance is punished: while the player stays within disCount the loop just
            // waits another second.
            if (Vector3.Distance(GameManager.Instance.player.transform.position,transform.position)> disCount)
            {

            

                if (twopage)
                {
                    // Same volley as skilltwo but with force 3000 instead of 1200, so the
                    // projectiles close a long gap faster.
                    skilltwopre_slash_two.SetActive(true);
                    skilltwopre_slash_two.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
                    // i runs -1, 0, 1, giving yaw offsets of -45, 0 and 45 degrees from the boss's
                    // facing.
                    for (int i = -1; i < 2; i++)
                    {
                        GameObject skillobj = Instantiate(skilltwopre_two, transform.position, transform.rotation);
                        skillobj.transform.rotation *= Quaternion.Euler(0f, 45 * i, 0f);
                        skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 3000);
                        skillobj.GetComponent<Player_Addfoce_Homing>().target = GameManager.Instance.player.gameObject;
                        skillobj.GetComponent<Three_Boss_one>().damage = Now_state.attackdamage;
                    }
                }
                else
                {
                    skilltwopre_slash.SetActive(true);
                    skilltwopre_slash.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
                    GameObject skillobj = Instantiate(skilltwopre, transform.position, transform.rotation);
                    skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 3000);
                    skillobj.GetComponent<Player_Addfoce_Homing>().target = GameManager.Instance.player.gameObject;
                    skillobj.GetComponent<Three_Boss_one>().damage = Now_state.attackdamage;
                }
            }
        }
        
    }
    /// <summary>
    /// Disabling the object stops this coroutine, so it is started again on each enable; disabling
    /// only this script does not, so a pattern still running is stopped first.
    /// </summary>
    private void OnEnable()
    {
        StopCoroutine("Startpatton");
        StartCoroutine("Startpatton");
        // Combo 0 plays skill 1, 0, 1; combo 1 plays skill 0 then 2 and writes only its first two
        // slots; combo 2 plays skill 3 three times. Each combo's array must already have room for
        // the indices written.
        bosscombos[0].bossskills[0] = bossskills[1];
        bosscombos[0].bossskills[1] = bossskills[0];
        bosscombos[0].bossskills[2] = bossskills[1];
        bosscombos[1].bossskills[0] = bossskills[0];
        bosscombos[1].bossskills[1] = bossskills[2];
        bosscombos[2].bossskills[0] = bossskills[3];
        bosscombos[2].bossskills[1] = bossskills[3];
        bosscombos[2].bossskills[2] = bossskills[3];
    }
    public void skillone()
    {
        if (twopage)
        {
            // The dash impulse and the Dash object are the same in both phases; only the coroutine
            // that follows differs.
            rb.AddForce(transform.forward * 4000);
            Dash.SetActive(true);
            StartCoroutine("skillOneCO_twopage");
        }
        else
        {
            rb.AddForce(transform.forward * 4000);
            Dash.SetActive(true);
            StartCoroutine("skillOneCO");
        }
    }
    /// <summary>
    /// Scatters 8 hits in random yaw directions, one every 0.07 s, so the last appears 0.49 s after
    /// the first.
    /// </summary>
    public IEnumerator skillOneCO()
    {
        for (int i =0;i<8;i++)
        {
            GameObject skillobj = Instantiate(skillonepre, transform.position, transform.rotation);
            // Random.Range with int arguments yields 0 to 359, and the assignment replaces the
            // spawn rotation entirely.
            skillobj.transform.rotation = Quaternion.Euler(0f,Random.Range(0,360), 0f);
            skillobj.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            yield return new WaitForSeconds(0.07f);
        }
        
    }
    /// <summary>
    /// Phase-two version: 12 hits at half the interval, the last appearing 0.385 s after the first.
    /// </summary>
    public IEnumerator skillOneCO_twopage()
    {
        for (int i = 0; i < 12; i++)
        {
            GameObject skillobj = Instantiate(skillonepre_two, transform.position, transform.rotation);
            skillobj.transform.rotation = Quaternion.Euler(0f, Random.Range(0, 360), 0f);
            skillobj.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            yield return new WaitForSeconds(0.035f);
        }

    }
    public void skilltwo()
    {
        if (twopage)
        {
            // The slash object is reused and only switched on, while the projectiles are new
            // instances on each cast.
            skilltwopre_slash_two.SetActive(true);
            skilltwopre_slash_two.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            for (int i =-1;i<2;i++)
            {
                GameObject skillobj = Instantiate(skilltwopre_two, transform.position, transform.rotation);
        
                // Multiplied onto the boss rotation, so the spread is relative to where the boss
                // faces.
                skillobj.transform.rotation *= Quaternion.Euler(0f,45*i, 0f);
                // Force is applied once; after that the projectile's homing component is pointed
                // at the player.
                skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 1200);
                skillobj.GetComponent<Player_Addfoce_Homing>().target = GameManager.Instance.player.gameObject;
                skillobj.GetComponent<Three_Boss_one>().damage = Now_state.attackdamage;
            }
        }
        else
        {
            skilltwopre_slash.SetActive(true);
            skilltwopre_slash.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            GameObject skillobj = Instantiate(skilltwopre, transform.position, transform.rotation);
            skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 1200);
            skillobj.GetComponent<Player_Addfoce_Homing>().target = GameManager.Instance.player.gameObject;
            skillobj.GetComponent<Three_Boss_one>().damage = Now_state.attackdamage;
        }
    }
    public void skillthree()
    {
        if (twopage)
        {
            // Facing the target first makes the sweep start pointed at it; the second copy below
            // starts opposite.
            transform.LookAt(target);
            GameObject pre = Instantiate(skillthreepre_two, transform.position, transform.rotation);
            pre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            // The instance's x scale is kept as the final size before zeroing it; DOScale with a
            // single float grows all three axes to that value over 1 s.
            float fullsize = pre.transform.localScale.x;
            pre.transform.localScale = Vector3.zero;
            pre.transform.DOScale(fullsize, 1).OnComplete(() =>
            {
                // After growing, it turns a further 180 degrees about its local axes over 2 s and
                // is destroyed, 3 s after spawning.
                pre.transform.DORotate(new Vector3(0, 180, 0), 2, RotateMode.LocalAxisAdd).OnComplete(() =>
                {
                    Destroy(pre);
                });
            });
            GameObject pres = Instantiate(skillthreepre_two, transform.position, transform.rotation);
            // Turned 180 degrees so the two sweeps together cover both sides of the boss.
            pres.transform.rotation *= Quaternion.Euler(0f, 180f, 0f);
            pres.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            float fullsize2 = pres.transform.localScale.x;
            pres.transform.localScale = Vector3.zero;
            pres.transform.DOScale(fullsize2, 1).OnComplete(() =>
            {
                pres.transform.DORotate(new Vector3(0, 180, 0), 2, RotateMode.LocalAxisAdd).OnComplete(() =>
                {
                    Destroy(pres);
                });
            });
        }
        else
        {
            transform.LookAt(target);
            GameObject pre = Instantiate(skillthreepre, transform.position, transform.rotation);
            pre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            float fullsize = pre.transform.localScale.x;
            pre.transform.localScale = Vector3.zero;
            pre.transform.DOScale(fullsize, 1).OnComplete(() =>
            {
                pre.transform.DORotate(new Vector3(0, 180, 0), 2, RotateMode.LocalAxisAdd).OnComplete(() =>
                {
                    Destroy(pre);
                });
            });
        }
    }
    public void skillfour()
    {
        if (twopage)
        {
            GameObject skillobj = Instantiate(skillfourpre_two, transform.position, transform.rotation);
            skillobj.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            // Pushed with a light force of 150 along the boss's facing.
            skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 150);
        }
        else
        {
            GameObject skillobj = Instantiate(skillfourpre, transform.position, transform.rotation);
            skillobj.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 150);
        }
    }

    public override void Die()
    {
        // A call in phase one starts the phase change instead of killing the boss.
        if (!twopage)
        {
            if (!die)
            {
                rb.linearVelocity = Vector3.zero;
                Mujua = true;

                // Kept so the callback at the end of the transition can undo FreezeAll.
                RigidbodyConstraints savedConstraints = rb.constraints;
                rb.constraints = RigidbodyConstraints.FreezeAll;
                // HP is zeroed here and tweened back up to Now_state.hp further down.
                HP = 0;
                GetComponent<Collider>().enabled = false;
                twopage = true;

                // twopageing stays true until the black hole shrinks away, so a Die call in that
                // window does nothing in either branch.
                twopageing = true;
                // Spawned 4 units above the boss's position.
                GameObject blackhole = Instantiate(blackhole_twopage, transform.position + new Vector3(0f, 4f, 0f), transform.rotation);
                // Calls Stay_damage_CalculateCo_Stop once per pass while i is below
                // runningCoroutine.Count, which is read again on each pass.
                for (int i=0;i< runningCoroutine.Count;i++)
                {
                    Stay_damage_CalculateCo_Stop();
                }
                // When the black hole reaches scale 3 after 1 s, the phase-one animator object is
                // hidden and anim_twopage takes over.
                blackhole.transform.DOScale(new Vector3(3,3,3),1).OnComplete(() =>
                {

                    anim.gameObject.SetActive(false);
                    anim = anim_twopage;
                    anim.gameObject.SetActive(true);
                });

                var outerMain = blackhole.transform.GetChild(0).GetComponent<ParticleSystem>().main;
                Color currentColor = outerMain.startColor.color;

                DOTween.To(() => currentColor,
                           x => {
                               currentColor = x;
                               // The main module is fetched again inside the setter and startColor
                               // assigned on it, so each tween step writes the color to the
                               // particle system.
                               var mainModule = blackhole.transform.GetChild(0).GetComponent<ParticleSystem>().main;
                               mainModule.startColor = currentColor;
                           },
                           Color.white, // 목표 색상 (흰색)
                           3f
                );
                // Second 3 s color tween, on the first child's own first child; its completion
                // drives the end of the transition.
                var mainModule = blackhole.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().main;
                Color currentColors = mainModule.startColor.color;
                DOTween.To(() => currentColors,
                           x => {
                               currentColors = x;
                               var mainModules = blackhole.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().main;
                               mainModules.startColor = currentColors;
                           },
                           new Color(0.83137256f, 0.61960787f, 1,0.14117648f),
                           3
                ).OnComplete(() =>
                {

                    // Timeline: HP is full and the animator swapped at 1 s, colors finish at 3 s,
                    // and this shrink ends at 4 s, when constraints, collider and flags are
                    // restored and the boss can be hit again.
                    blackhole.transform.DOScale(new Vector3(0, 0, 0), 1).OnComplete(() =>
                    {
                        rb.constraints = savedConstraints; 

                        Mujua = false;
                        die = false;
                        GetComponent<Collider>().enabled = true;
                        twopageing = false;
                        hit = false;
                        rb.linearVelocity = Vector3.zero;
                    });
                });
                // 체력회복
                DOTween.To(() => HP,
                               x =>
                               {
                                   HP = x;
                               },
                               Now_state.hp,
                               1 // 1초 동안 변경
                    );
            }
        }
        else
        {
            // Phase two: the real death runs once, guarded by die, and never while the transition
            // is still playing.
            if (!die && !twopageing)
            {
                if (GameManager.Instance.secretly_alterOn_three)
                {
                    GameManager.Instance.Goldset(5);
                }
                rb.linearVelocity = Vector3.zero;

                // Each held item whose situation is enemy_death is triggered with this boss passed
                // in.
                foreach (item haveitem in ItemManager.Instance.haveitems)
                {
                    if (haveitem.situation == situation.enemy_death)
                    {
                        ItemManager.Instance.itemPower(haveitem, situation.enemy_death, null, this, 0, null);
                    }
                }
                ring.SetActive(false);
                Fainting_Star.SetActive(false);
                GameManager.Instance.NowSpawnmobs.Remove(this.gameObject);
                // Direction from player to boss, used below to throw the ragdoll away from the
                // player.
                Vector3 attackVector = transform.position - GameManager.Instance.player.transform.position;
                GetComponent<Collider>().enabled = false;
                die = true;
                // Moves the boss and all its children to the dead layer.
                ChangeLayerRecursively(gameObject, LayerMask.NameToLayer("dead"));
                // ghoul pays 300 gold, sets the death explosion to blue with full player attack as
                // damage, and destroys the boss without touching the wave count.
                if (ghoul)
                {
                    GameManager.Instance.Goldset(300);
                    deathBoompre = GameManager.Instance.deathBoompre;
                    // These particle systems belong to GameManager's deathBoompre object itself,
                    // so the new color stays on it for whoever uses it next.
                    ParticleSystem[] particleSystems = deathBoompre.transform.GetComponentsInChildren<ParticleSystem>();

                    // 각 파티클 시스템에 대해 startColor를 원하는 색상으로 설정
                    foreach (var ps in particleSystems)
                    {
                        ps.startColor = Color.blue;
                    }
                    boomdamage = GameManager.Instance.player.Now_state.attackdamage;
                    // Destroy takes effect after the current frame, so the reward and boss-kill
                    // steps below still run.
                    Destroy(gameObject);
                }
                else
                {



                    GameManager.Instance.Allwavecount--;

                    GameManager.Instance.mobcounttext.text = GameManager.Instance.Allwavecount.ToString();
                    if (!deathBoom)
                    {
                        // Knockback of 30 away from the player plus 20 upward: with the player 5
                        // units toward -z from the boss, the impulse is (0, 20, 30).
                        ActivateRagdoll((attackVector.normalized * 30) + new Vector3(0, 20, 0));
                    }
                    else
                    {
                        rb.linearVelocity = Vector3.zero;

                        // deathBoom keeps the body nearly in place (1 outward plus 1 up) and sets
                        // the explosion to 20% of the player's attack, so 100 attack gives 20.
                        ActivateRagdoll((attackVector.normalized * 1) + new Vector3(0, 1f, 0));
                        deathBoompre = GameManager.Instance.deathBoompre;
                        boomdamage = GameManager.Instance.player.Now_state.attackdamage * 0.2f;
                        ParticleSystem[] particleSystems = deathBoompre.transform.GetComponentsInChildren<ParticleSystem>();

                        // 각 파티클 시스템에 대해 startColor를 원하는 색상으로 설정
                        foreach (var ps in particleSystems)
                        {
                            ps.startColor = Color.green;
                        }
                    }
                    if (GetComponent<AudioSource>() != null)
                    {
                        GetComponent<AudioSource>().Play();
                    }
                    // The body stays 2 s so the ragdoll and any death sound can play out.
                    Destroy(gameObject, 2f);
                }
                


                // The 2 playpoint are given only on this stage's first boss kill: the key boss
                // plus stageCount, such as boss3, reads 0 until set to 1 here, and both values are
                // saved.
                if (StartManager.Instance != null)
                {
                    if (PlayerPrefs.GetInt("boss" + GameManager.Instance.stageCount.ToString()) == 0)
                    {
                        Debug.Log("dddd");
                        StartManager.Instance.playpoint += 2;
                        PlayerPrefs.SetInt("boss" + GameManager.Instance.stageCount.ToString(), 1);
                        PlayerPrefs.SetInt("playpoint", StartManager.Instance.playpoint);
                    }
                }
                // The store opens only when no spawned mobs remain, no wave is running and boss is
                // false.
                if (GameManager.Instance.NowSpawnmobs.Count <= 0)
                {
                    if (!GameManager.Instance.wavestart)
                    {
                        if (!boss)
                        {
                            GameManager.Instance.storeOn();
                        }
                    }
                }
                // Hides the health bar by disabling its parent object.
                bar.transform.parent.gameObject.SetActive(false);
                // lastboss ends the game; any other boss just raises bossKill.
                if (lastboss)
                {
                    GameManager.Instance.GameClear();

                }
                else
                {
                    GameManager.Instance.bossKill = true;
                }
                // The achievement named by ach_name is unlocked only when the Steam achievements
                // instance exists.
                if (SteamAchievements.Instance != null)
                {
                    SteamAchievements.Instance.UnlockAchievement(ach_name);
                }
                GameManager.Instance.bossDeathcut();



            }
        }
        
    }
    /// <summary>
    /// Raises HP in steps of 1,000,000, each after at least one frame, and stops once HP is above
    /// Now_state.hp.
    /// </summary>
    public IEnumerator twopage_hp()
    {
        while (HP<=Now_state.hp)
        {
            HP += 1000000;
            yield return new WaitForSeconds(0.0001f);
        }
            
    }
}
