using System;
using UnityEngine;

// One unit's data: sheet values plus the inspector's sprite and prefab. An empty name marks an empty slot.
[Serializable]
public class Unitstate
{
    public string name;
    public Sprite img;
    public rare rare;
    public int Lv;
    public team team;
    public Job Job;
    public GameObject prefab_unit;

    public string ex;
    public string PassiveName;
    public string PassiveEx;
    public string ActiveName;
    public string ActiveEx;
    public string ActiveEx_2;
    public string ActiveEx_3;

    public float attackpower;
    public float attackspeed;
    public float mana;
    public float criper;
    public float cridamage;
    public float dis;

    // Every field is a value, a string or a shared asset reference, so a memberwise copy is a full copy.
    public Unitstate DeepCopy()
    {
        return (Unitstate)MemberwiseClone();
    }
}
