using System;
using UnityEngine;

// One item: sheet name/description keys, rarity and trigger situation, plus the inspector's icon.
[Serializable]
public class item
{
    public string Name;
    public string Ex;
    public ItemRare Rare;
    public situation situation;
    public Sprite icon;

    // The icon is a shared asset; everything else is copied by value.
    public item DeepCopy()
    {
        return (item)MemberwiseClone();
    }
}
