/*
 * Drives a boss enemy: a health bar with a trailing back bar, a ground ring tinted by the player's
 * distance, a chase-and-attack loop, and combo attacks built from timed skill steps. Update
 * advances each combo's cooldown and, when the attack timer passes attackcool, starts attack_Co,
 * which picks a ready combo in range and plays its steps in order. While twopageing is set,
 * everything in Update after the bar and ring is skipped, so movement, attacks and cooldowns
 * freeze. Die hides the UI, ends the stage or flags the kill, and hands out one-time and per-kill
 * rewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// One combo step: the animator trigger called name fires, sign (or the boss's shared Sign when
/// null) is shown for fowardelay seconds, SKillevent runs, the sign hides, then the boss waits
/// backdelay.
/// </summary>
[Serializable]
public class Bossskill
{
    public UnityEvent SKillevent;
    public float fowardelay;
    public float backdelay;
    public string name;
    public GameObject sign;
}

/// <summary>
/// A combo is eligible when cooltime has reached cooltime_Max and the target is within dis;
/// shortAttack makes it win over the random pick whenever it is eligible.
/// </summary>
[Serializable]
public class bossCombo
{
    public List<Bossskill> bossskills;
    public float cooltime;
    public float cooltime_Max;
    public float dis;
    public float backdelay;
    public bool shortAttack;
}

public class Boss : monster
{
    private ParticleSystem dis;
    public bossCombo[] bosscombos;
    public Bossskill[] bossskills;
    public Image bar;
    public string Name;
    /// <summary>
    /// World-space width and depth given to the dis ring in Start.
    /// </summary>
    protected float disCount = 16;

    public bool lastboss;

    public bool twopageing;
    
    public string ach_name;

    Image backbar;
    protected override void Start()
    {
        base.Start();
        if (bar != null)
        {
            // The back bar is taken as the first child of the bar's parent.
            backbar = bar.transform.parent.GetChild(0).gameObject.GetComponent<Image>();
        }
        bar.fillAmount = 1;
        backbar.fillAmount = 1;

        dis = transform.Find("dis").GetComponent<ParticleSystem>();
        Vector3 parentScale = dis.transform.parent.lossyScale;
        // Dividing by the parent's lossy scale gives the ring a world size of disCount by 1 by
        // disCount; with parent scale 2, local x and z become 8.
        dis.transform.localScale = new Vector3(disCount / parentScale.x, 1 / parentScale.y, disCount / parentScale.z);
        boss = true;
    }

    protected override void Update()
    {
        // Both bars ease toward HP / Now_state.hp at 5 × deltaTime per frame. While backhit is set
        // the back bar follows too, until the main bar is within 0.00001 of it; then the two snap
        // together and backhit clears.
        bar.fillAmount = Mathf.Lerp(bar.fillAmount, HP / Now_state.hp,Time.deltaTime * 5);
        if (backhit)
        {
            backbar.fillAmount = Mathf.Lerp(backbar.fillAmount, HP / Now_state.hp, Time.deltaTime * 5);
            if (bar.fillAmount >= backbar.fillAmount - 0.00001f)
            {
                backhit = false;
                bar.fillAmount = backbar.fillAmount;
            }
         }

        // The ring turns red when the player is more than 15 units away and white otherwise,
        // blending quickly at 20 × deltaTime.
        Color color = Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) > 15 ? Color.red : Color.white;
        dis.startColor = Color.Lerp(dis.startColor,color,Time.deltaTime * 20);


        if (!twopageing)
        {
            // While targetFind is set, the boss keeps facing target for targetFindtimeMax seconds,
            // then lets go.
            if (targetFind)
            {
                targetFindtime += Time.deltaTime;
                transform.LookAt(target);
                if (targetFindtime >= targetFindtimeMax)
                {
                    targetFindtime = 0;
                    targetFind = false;
                }
           }
            if (!die)
            {
                if (!fainting)
                {
                    // Long-range bosses halt and lock onto the player once within Now_state.dis;
                    // outside that range they go back to moving.
                    if (thisLongAttack && !nowattack && !targetFind)
                        {
                            if (Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) <= Now_state.dis)
                            {                                                                                             
                                transform.LookAt(target);
                                targetFind = true; rb.linearVelocity = Vector3.zero; stop = true;
                                anim.SetBool("Run", false);
                                target = GameManager.Instance.player.transform;

                        }
                            else
                            {
                                stop = false;
                            }
                    }
                    if (!stop && !hit && !nowattack)
                    {
                        // Start sets boss, so this class normally takes the chase branch rather
                        // than the fixed heading.
                        if (!boss)
                        {
                            transform.rotation = Quaternion.Euler(0, -135, 0);
                            rb.linearVelocity = transform.forward * Now_state.speed;
                        }
                        else
                        {
                            transform.LookAt(GameManager.Instance.player.transform.position);
                            rb.linearVelocity = transform.forward * Now_state.speed;
                        }
                        anim.SetBool("Run", true);
                    }
                    if (!hit && !nowattack)
                    {
                        attack_speed += Time.deltaTime;
                        // attack_Co sets nowattack and zeroes attack_speed before its first yield,
                        // so the next frame cannot start a second attack.
                        if (attack_speed > Now_state.attackcool)
                        {
                            stop = true;
                            rb.linearVelocity = Vector3.zero;
                            StartCoroutine(attack_Co());
                        }
                    }
                }
                else
                {
                    anim.SetBool("Run", false);
                    // Stun time runs at 8× real time, so a faintingtimeMax of 8 lasts one second.
                    faintingtime += Time.deltaTime * 8;
                    if (faintingtime > faintingtimeMax)
                    {
                        Fainting_Star.SetActive(false);
                        fainting = false;
                    }
                }

                bufftimeManager();
            }
            else
            {
                rb.linearVelocity = Vector3.zero;
            }

            foreach (bossCombo combo in bosscombos)
            {
                combo.cooltime += Time.deltaTime;
            }
        }
    }

    public override IEnumerator attack_Co()
    {
        nowattack = true;
        attack_speed = 0;
        anim.SetBool("Run", false);
        transform.LookAt(target);

        List<bossCombo> list = new List<bossCombo>();

        foreach (bossCombo combo in bosscombos)
        {
            if (combo.cooltime >= combo.cooltime_Max && Vector3.Distance(target.position,transform.position) <= combo.dis)
            {
                list.Add(combo);
             }
        }

        // With no eligible combo, the coroutine goes straight to clearing stop and nowattack;
        // attack_speed is already zero, so the next try waits another attackcool.
        if (list.Count > 0)
        {
            bossCombo nowcombo = list[UnityEngine.Random.Range(0, list.Count)];

            // Any eligible shortAttack combo overrides the random pick; if there are several, the
            // last in bosscombos order wins.
            foreach (bossCombo combo in list)
            {
                if (combo.shortAttack)
                {
                   nowcombo = combo;
                }
            }

            for (int i = 0; i < nowcombo.bossskills.Count; i++)
            {
                anim.SetTrigger(nowcombo.bossskills[i].name);
                if (nowcombo.bossskills[i].sign != null)
                {
                    nowcombo.bossskills[i].sign.SetActive(true);
                }
                else
                {
                    Sign.SetActive(true);
                }
                transform.LookAt(GameManager.Instance.player.transform.position);
                yield return new WaitForSeconds(nowcombo.bossskills[i].fowardelay);
                nowcombo.bossskills[i].SKillevent.Invoke();
                if (nowcombo.bossskills[i].sign != null)
                {
                    nowcombo.bossskills[i].sign.SetActive(false);
                }
                else
                {
                    Sign.SetActive(false);
                }
                yield return new WaitForSeconds(nowcombo.bossskills[i].backdelay);
                // Clears any velocity left over from a step before the next one begins.
                rb.linearVelocity = Vector3.zero;
            }
            nowcombo.cooltime = 0;
            yield return new WaitForSeconds(nowcombo.backdelay);
           
        }

        if (stop)
        {
            stop = false;

        }
        
        nowattack = false;


    }

    public override void Die()
    {
        base.Die();
        bar.transform.parent.gameObject.SetActive(false);
        GameManager.Instance.ingameui.SetActive(false);
        if (lastboss)
        {
            GameManager.Instance.GameClear();
        }
        else
        {
            GameManager.Instance.bossKill = true;
        }
 
        // The first kill of this boss by Name and, separately, the first boss kill at this
        // stageCount each grant 2 play points, saved under playpoint.
        if (StartManager.Instance != null && PlayerPrefs.GetInt(Name) == 0)
        {
            StartManager.Instance.playpoint += 2;
            PlayerPrefs.SetInt(Name, 1);
            PlayerPrefs.SetInt("playpoint", StartManager.Instance.playpoint);
        }
        // Each active jandi object heals the player by 10% of max HP.
        for (int i = 0; i < GameManager.Instance.jandi.Length; i++)
        {
            if (GameManager.Instance.jandi[i].activeSelf)
            {
                GameManager.Instance.player.heal(GameManager.Instance.player.Now_state.hp * 0.1f);
            }
        }

        if (StartManager.Instance != null && PlayerPrefs.GetInt("boss"+GameManager.Instance.stageCount.ToString()) == 0)
        {
            StartManager.Instance.playpoint += 2;
            PlayerPrefs.SetInt("boss" + GameManager.Instance.stageCount.ToString(), 1);
            PlayerPrefs.SetInt("playpoint", StartManager.Instance.playpoint);
        }
        GameManager.Instance.bossDeathcut();
        if (GameManager.Instance.bossrush)
        {
            // Marks the boss-rush entry for stageCount minus one as cleared.
            PlayerPrefs.SetInt("bossrush" + (GameManager.Instance.stageCount - 1).ToString(), 1);
        }

        GameManager.Instance.Goldset(4000, null);
        GameManager.Instance.JamSet(3,null);

        if (SteamAchievements.Instance != null)
        {
            SteamAchievements.Instance.UnlockAchievement(ach_name);
        }
    }
}
