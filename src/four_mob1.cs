/*
 * Spawns ice at the mob's position and rotation right after base Start, then every 1.2 s while the
 * object stays active; nine picks whether damage goes to des.icedamage or Attack_Player.damage, so
 * the prefab must carry that component.
 */
using System.Collections;
using UnityEngine;

public class four_mob1 : monster
{
    public GameObject ice;
    public bool nine;
    protected override void Start() {
        base.Start();
        StartCoroutine(skillco());
    }
    public IEnumerator skillco()
    {
        while (true)
        {
            GameObject iceobj = Instantiate(ice, this.transform.position, this.transform.rotation);
            if(!nine)
            {
                iceobj.GetComponent<des>().icedamage = Now_state.attackdamage;
            }
            else
            {
                iceobj.GetComponent<Attack_Player>().damage = Now_state.attackdamage;
            }
            yield return new WaitForSeconds(1.2f);
        }
    }
}
