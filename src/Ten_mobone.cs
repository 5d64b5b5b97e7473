/*
 * Monster that, once HP drops to half its maximum (500 of 1000), applies buffs once and sets
 * animator Speed to 5.
 */
using UnityEngine;

public class Ten_mobone : monster
{
    public Xstate buffs;

    private bool galpo;

    protected override void Update()
    {
        base.Update();  
        if (!galpo)
        {
            if (HP <= Now_state.hp * 0.5f)
            {
                buff(null, buffs);
                anim.SetFloat("Speed", 5f);
                galpo = true;
            }
        }
    }


}
