/*
 * Defines a serializable stat block for units and two buff records with identical fields. Each
 * buff record wraps a state with a name, a timer, a maximum time and an effect object.
 */
using System;
using UnityEngine;

[Serializable]
public class state
{
    public float hp;
    public float attackcool;
    public float attackdamage;
    public float criper;
    public float cridamage;
    public float speed;
    public float mana;
    public float dis;
    public float dashcount_Max;
    public float attackscale;

    /// <summary>
    /// Copies every float into a new instance, so editing the copy leaves the source untouched.
    /// </summary>
    public state Deepcopy()
    {
        return new state
        {
            hp = this.hp,
            attackcool = this.attackcool,
            attackdamage = this.attackdamage,
            criper = this.criper,
            cridamage = this.cridamage,
            speed = this.speed,
            mana = this.mana,
            dis = this.dis,
            dashcount_Max = this.dashcount_Max,
            attackscale = this.attackscale
        };
    }
}

[Serializable]
public class plusstate
{
    public string buffname;
    public float bufftime;
    public float bufftimeMax;
    public state state;
    public GameObject buffeff;

    /// <summary>
    /// Duplicates the nested state too, so a buff taken from a shared template gets its own
    /// numbers. buffeff stays a shared reference, and a null state throws NullReferenceException
    /// here.
    /// </summary>
    public plusstate Deepcopy()
    {
        return new plusstate
        {
            buffname = this.buffname,
            bufftime = this.bufftime,
            bufftimeMax = this.bufftimeMax,
            state = this.state.Deepcopy(),
            buffeff = this.buffeff
        };
    }
}

[Serializable]
public class Xstate
{
    public string buffname;
    public float bufftime;
    public float bufftimeMax;
    public state state;
    public GameObject buffeff;

    /// <summary>
    /// Same deep copy as plusstate.Deepcopy: the nested state is duplicated, the buffeff reference
    /// is shared, and a null state throws.
    /// </summary>
    public Xstate Deepcopy()
    {
        return new Xstate
        {
            buffname = this.buffname,
            bufftime = this.bufftime,
            bufftimeMax = this.bufftimeMax,
            state = this.state.Deepcopy(),
            buffeff = this.buffeff
        };
    }
}
