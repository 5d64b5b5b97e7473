// Stand-in for the Steam achievements service: keeps the unlocked achievement ids in memory.
using System.Collections.Generic;
using UnityEngine;

public class SteamAchievements : MonoBehaviour
{
    public static SteamAchievements Instance;
    public readonly List<string> Unlocked = new List<string>();

    void Awake() { Instance = this; }

    void OnDestroy() { if (Instance == this) Instance = null; }

    public void UnlockAchievement(string id)
    {
        if (!Unlocked.Contains(id)) Unlocked.Add(id);
    }
}
