/*
 * Runs a boss that heals while the player stays out of range and, on enable, builds three combos
 * out of its four attacks. Startpatton loops for as long as its coroutine is left running. Each
 * public skill method turns on or spawns an attack object and copies the current attackdamage into
 * its Attack_Player. The dash and chase skills also start coroutines that move the Rigidbody and
 * later stop it. The turn tween in currentTween is shared, and each new one kills the last.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Five_Boss : Boss
{
    /// <summary>
    /// 대시 공격
    /// </summary>
    public GameObject skillonepre;
    /// <summary>
    /// 방사형 공격
    /// </summary>
    public GameObject skilltwopre;
    /// <summary>
    /// 플레이어를 향한 예고 공격 + 본인 주변 돔형태의 레이저 공격
    /// </summary>
    public GameObject skillthreepre;
    /// <summary>
    /// 플레이어를 추적하며 공격
    /// </summary>
    public GameObject skillfourpre;
    public GameObject Dash;



    /// <summary>
    /// Holds the single turn tween that SkillThreeCo keeps replacing; its OnKill callback clears
    /// it, so null means no turn is running.
    /// </summary>
    private Tween currentTween;
    /// <summary>
    /// After a 3 s grace period, checks every 0.2 s whether the player is farther than disCount
    /// and, if so, heals 1% of maximum hp, capped at the maximum; with hp 1000 that is 10 per
    /// check, about 50 per second.
    /// </summary>
    public IEnumerator Startpatton()
    {
        yield return new WaitForSeconds(3f);
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            if(Vector3.Distance(GameManager.Instance.player.transform.position,transform.position) >disCount)
            {
                HP += Now_state.hp * 0.01f;
                if(HP > Now_state.hp)
                {
                    HP = Now_state.hp;
                }
            }
        }
        
    }

    private void OnEnable() 
    {
        // Disabling only this script leaves a running pattern going, so it is stopped first.
        StopCoroutine("Startpatton");
        StartCoroutine("Startpatton");
        // Every enable overwrites the combo slots: combo 0 is skills 0 then 1, combo 1 is 0 then
        // 2, combo 2 is 3 alone; the arrays must already be long enough or these lines throw.
        bosscombos[0].bossskills[0] = bossskills[0];
        bosscombos[0].bossskills[1] = bossskills[1];
        bosscombos[1].bossskills[0] = bossskills[0];
        bosscombos[1].bossskills[1] = bossskills[2];
        bosscombos[2].bossskills[0] = bossskills[3];
    }

    public void skillone()
    {
        rb.AddForce(transform.forward * 4000);
        Dash.SetActive(true);
        StartCoroutine("skillOneCO");
    }
    /// <summary>
    /// The dash push runs for 0.2 s before velocity is zeroed, then 0.1 s later the hit object is
    /// switched on wherever the boss stopped.
    /// </summary>
    public IEnumerator skillOneCO()
    {
        yield return new WaitForSeconds(0.2f);
        rb.linearVelocity = Vector3.zero;
        yield return new WaitForSeconds(0.1f);
        skillonepre.SetActive(true);
        skillonepre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
    }
    public void skilltwo()
    {
        // i takes -1, 0 and 1, giving three copies fanned at -45°, 0° and +45° from the boss's
        // facing; each copy's first child must carry Attack_Player.
        for(int i = -1; i<2; i++)
        {
            GameObject skillobj = Instantiate(skilltwopre, this.transform.position, this.transform.rotation);
            skillobj.transform.rotation *= Quaternion.Euler(0, i * 45, 0);
            skillobj.transform.GetChild(0).GetComponent<Attack_Player>().damage = Now_state.attackdamage;           
        }
    }

	public void skillthree()
	{
        skillthreepre.SetActive(true);
        skillthreepre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
        StartCoroutine("SkillThreeCo");
    }

    /// <summary>
    /// Restarts a 4 s linear turn toward the player roughly every frame, so the boss only eases a
    /// small step each time and lags a moving player; ends when skillthreepre is off or destroyed,
    /// then kills the last tween so no turn finishes afterward.
    /// </summary>
    public IEnumerator SkillThreeCo()
    {
        while(skillthreepre != null && skillthreepre.activeSelf == true)
        {
            Quaternion _targetRotation = Quaternion.LookRotation((GameManager.Instance.player.transform.position - transform.position).normalized);
            currentTween?.Kill();
            currentTween = transform.DORotateQuaternion(_targetRotation, 4f).SetEase(Ease.Linear).OnKill(()=> currentTween = null );
            yield return new WaitForSeconds(0.01f);
        }
        currentTween?.Kill();
    }
    public void skillfour()
    {
        skillfourpre.SetActive(true);
        skillfourpre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
        anim.SetBool("AttackfourBoll", true);
        anim.SetTrigger("Attackfour");
        StartCoroutine("skillfourCo");
    }
    public IEnumerator skillfourCo()
    {
        // 520 waits of at least one frame each, so the chase lasts no less than about 5.2 s and
        // longer at low frame rates; velocity is set before LookAt, so each step follows the
        // previous frame's facing.
        for(int i=0; i<520; i++)
        {
            rb.linearVelocity = transform.forward * 4;
            transform.LookAt(GameManager.Instance.player.transform.position);
            yield return new WaitForSeconds(0.01f);
        }
        skillfourpre.SetActive(false);
        anim.SetBool("AttackfourBoll", false);
        rb.linearVelocity = Vector3.zero;
    }
}
