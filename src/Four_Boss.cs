/*
 * Runs a boss that keeps dropping a hazard beside the player while the player stays beyond
 * disCount, and that builds three combos from its four attacks on enable. Each skill spawns or
 * turns on an attack object and copies the current attackdamage into its Attack_Player. skillone
 * also pushes the boss and leaves a trail of hazards along its path. Update keeps the run sound in
 * step with the animator's Run flag.
 */
using System.Collections;
using UnityEngine;

public class Four_Boss : Boss
{
    /// <summary>
    /// 본인 주변 8갈래 길 폭팔 패턴 후 가시 맥스 사이즈
    /// </summary>
    public GameObject skillonepre;
    /// <summary>
    /// 플레이어 방향으로 발사체 폭탄
    /// </summary>
    public GameObject skilltwopre;
    /// <summary>
    /// 본인 주변 가시
    /// </summary>
    public GameObject skillthreepre;
    public GameObject skillfourpre;
    public GameObject Dash;
    public GameObject P_patton;
    /// <summary>
    /// After 3 s, every 0.5 s while out of range, spawns P_patton one unit ahead of the player
    /// along the player's facing, turned by a random whole-degree yaw from 0 to 359 on top of the
    /// player's rotation.
    /// </summary>
    public IEnumerator Startpatton()
    {
        yield return new WaitForSeconds(3f);
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if(Vector3.Distance(GameManager.Instance.player.transform.position, transform.position) > disCount)
            {
            Vector3 _position = GameManager.Instance.player.transform.position;
            Quaternion _quaternion = GameManager.Instance.player.transform.rotation;
            GameObject skillobj = Instantiate(P_patton, _position +GameManager.Instance.player.transform.forward, _quaternion * Quaternion.Euler(0, Random.Range(0,360), 0));skillobj.transform.GetChild(0).GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            }
        }
        
    }

    private void OnEnable() 
    {
        // Disabling only this script leaves a running pattern going, so it is stopped first.
        StopCoroutine("Startpatton");
        StartCoroutine("Startpatton");
        // Combo 0 is skills 0, 1; combo 1 alternates 2, 0, 2, 0, 2; combo 2 is 0, 0, 3; slots are
        // overwritten on every enable and the arrays must be long enough.
        bosscombos[0].bossskills[0] = bossskills[0];
        bosscombos[0].bossskills[1] = bossskills[1];
        bosscombos[1].bossskills[0] = bossskills[2];
        bosscombos[1].bossskills[1] = bossskills[0];
        bosscombos[1].bossskills[2] = bossskills[2];
        bosscombos[1].bossskills[3] = bossskills[0];
        bosscombos[1].bossskills[4] = bossskills[2];
        bosscombos[2].bossskills[0] = bossskills[0];
        bosscombos[2].bossskills[1] = bossskills[0];
        bosscombos[2].bossskills[2] = bossskills[3];

    }

    protected override void Update(){
        base.Update();
		if(anim.GetBool("Run") == true)
		{
            // Play is called only when nothing is playing, so the clip is not restarted every
            // frame while running; the AudioSource must sit on the animator's GameObject.
            if(!anim.GetComponent<AudioSource>().isPlaying)
            {
                anim.GetComponent<AudioSource>().Play();
            }
		}else
		{
            anim.GetComponent<AudioSource>().Stop();

        }
    }

	public void skillone()
    {
        rb.AddForce(transform.forward * 4000);
        Dash.SetActive(true);
        StartCoroutine("skilloneCO");
    }
    public IEnumerator skilloneCO()
    {
        // Four copies 0.06 s apart, each placed at the boss's position at that moment, so they
        // trail along the dash path.
        for(int i=0; i<4; i++)
        {
            GameObject skillobj = Instantiate(skillonepre, this.transform.position, this.transform.rotation);
            skillobj.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            yield return new WaitForSeconds(0.06f);
        }
        
    }
    public void skilltwo()
    {
        GameObject skillobj = Instantiate(skilltwopre, this.transform.position, this.transform.rotation);
        skillobj.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
        // The projectile prefab needs a Rigidbody and Attack_Player on its root, and is pushed
        // along its spawn facing by a single AddForce call.
        skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * 1500);
    }

	public void skillthree()
	{
        GameObject skillobj = Instantiate(skillthreepre, this.transform.position, this.transform.rotation);
        skillobj.transform.GetChild(0).GetComponent<Attack_Player>().damage = Now_state.attackdamage;
    }
    public void skillfour()
    {
        // Unlike the spawned skills, this reuses one scene object, and nothing here switches it
        // off again.
        skillfourpre.SetActive(true);
        skillfourpre.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
    }
    public override void Die()
    {
        base.Die();   
    }
}
