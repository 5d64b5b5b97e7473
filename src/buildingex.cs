using System;
using UnityEngine;

// One building offered after a boss: name/description keys, icon and the building it turns on.
[Serializable]
public class buildingex
{
    public string Name;
    public string Ex;
    public Sprite icon;
    public GameObject thispre;
}
