   /*
    * A trap unit built on Unit that deals damage through its attack_enemy component, setting that
    * damage again every frame from criper_C. Once the unit level is exactly 2, a coroutine fills
    * mana and, when it is full, spawns a skill object at every unit in GameManager.nowunits_Pre.
    * Item flags speed up its animations and mana ticks or double its scale, and synergyCheck
    * adjusts the shared TrapState and the Curse children.
    */
   using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class trap_S : Unit
{
    attack_enemy AE;
    public GameObject skillpre;
    public GameObject synergy_P;
    bool lvthree;
    Coroutine manaRoutine;
    protected override void Start()
    {
        base.Start();
        AE = GetComponent<attack_enemy>();
        thisCannon = true;
        AE.knockback = false;
        // When criper_C() is true, damage is attackdamage scaled by cridamage as a percent, e.g.
        // 10 with 150 gives 15.
        AE.damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
        // The collider turns on 2 s after Start, so nothing is hit before then.
        Invoke("col_On", 2);
    }
    public override void Statesetting()
    {
        base.Statesetting();
        if (GameManager.Instance.Item_Trap)
        {
            GetComponent<Animator>().SetFloat("Speed",3);
        }
        if (US.Lv >= 2)
        {
            nomana = false;
            manabar.transform.root.gameObject.SetActive(true);
        }
        if (GameManager.Instance.NewItem_ThornTrap)
        {
            this.transform.localScale = new Vector3(2, 2,2);
        }
    }
    public override void synergyCheck()
    {
        base.synergyCheck();
        // TrapState's damage is set to half the player's current attack before it is removed and,
        // with Trap set, applied again.
        GameManager.Instance.TrapState.state.attackdamage = GameManager.Instance.player.Now_state.attackdamage * 0.5f;
        Desbuff(GameManager.Instance.TrapState);
        if (Trap)
        {
            buff(GameManager.Instance.TrapState);
        }
        Statesetting();
        if (Curse)
        {
            synergy_P.SetActive(true);
            for (int i = 0; i < synergy_P.transform.childCount; i++)
            {
                synergy_P.transform.GetChild(i).GetComponent<attack_enemy>().damage =Now_state.attackdamage;
            }
        }
        else
        {
            synergy_P.SetActive(false);
        }
    }
    public void col_On()
    {
        GetComponent<Collider>().enabled = true;
    }
    protected override void Update()
    {
        Fainting_Star.SetActive(false);
        AE.damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
        // lvthree lets only one mana coroutine start; it starts only while Lv is exactly 2.
        if (!lvthree&&US.Lv==2)
        {
            lvthree = true;
            manaRoutine = StartCoroutine(startmana());
        }


    }
    IEnumerator startmana()
    {
        while (true)
        {
            mana+=10;
            // Example: with Now_state.mana 50 the skill fires every 5 ticks, 5 s normally or about
            // 1.65 s with Item_Trap.
            manabar.fillAmount = mana / Now_state.mana;
            if (mana >= Now_state.mana)
            {
                Skill(this.gameObject);
                mana = 0;
            }
            yield return new WaitForSeconds(GameManager.Instance.Item_Trap?0.33f:1);
        }

    }
    protected override void Skill(GameObject target)
    {
        for (int i = 0; i < GameManager.Instance.nowunits_Pre.Count; i++)
        {
            GameObject skillobj = Instantiate(skillpre, GameManager.Instance.nowunits_Pre[i].transform.position, Quaternion.Euler(0, 45, 0));
            // Each spawned object rolls its own criper_C damage.
            skillobj.GetComponent<attack_enemy>().damage = criper_C() ? Now_state.attackdamage * (Now_state.cridamage * 0.01f) : Now_state.attackdamage;
            if (GameManager.Instance.NewItem_ThornTrap)
            {
                skillobj.transform.localScale = new Vector3(2, 2,2);
            }
            skillobj.GetComponent<attack_enemy>().newcurse = GameManager.Instance.NewItem_Curse;
            if (GameManager.Instance.Item_Trap)
            {
                skillobj.GetComponent<Animator>().SetFloat("Speed", 3);
            }
        }
    }

    private void OnDisable()
    {
        // Clearing the flag and stopping the coroutine lets a re-enabled trap at level 2 start a
        // fresh mana loop.
        lvthree = false;
        if (manaRoutine != null)
        {
            StopCoroutine(manaRoutine);
            manaRoutine = null;
        }
    }
}
