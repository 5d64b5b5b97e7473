using System;
using UnityEngine;

// One curse: sheet name/description keys plus the inspector's image.
[Serializable]
public class Risk
{
    public string Name;
    public string Ex;
    public Sprite img;
}
