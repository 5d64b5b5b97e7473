using System;
using UnityEngine;

// One monster type: sheet stats and targets (targetstate names) plus the inspector's prefab.
[Serializable]
public class mobstate
{
    public string name;
    public float hp;
    public float attackcool;
    public float attackdamage;
    public float speed;
    public float dis;
    public float scale;
    public string T_state;
    public string A_state;
    public GameObject prefab;
}
