using System;
using UnityEngine;

// One tutorial step.
[Serializable]
public class Level
{
    // Turned on when the step starts.
    public GameObject pre;
    public string Name;
    public string Ex;
    // Holds the player in place during the step.
    public bool stop;
    // Where the player is moved to; none keeps the player where it is.
    public Transform telport;
    // Shows the next button.
    public bool btn;
    // Turned off, then on, when the tutorial moves on to this step.
    public GameObject[] offobj;
    public GameObject[] onobj;
}
