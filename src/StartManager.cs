using UnityEngine;

// Run settings chosen on the title screen, kept across scenes. The in-game scenes may run without it.
public class StartManager : MonoBehaviour
{
    public static StartManager Instance { get; private set; }

    // Boss rush: the chosen stage, and whether boss rush is on.
    public int stage;
    public bool selectweapon;
    // Set after the first title intro so later visits skip it.
    public bool firsttestnot;
    // Event mode: a timed run with its own game-over and clear screens.
    public bool eventmod;
    // Event mode run time, carried over retries (UnscaledTimer).
    public float savetime;
    public bool gameovercheck;
    // Points from first boss kills, saved as "playpoint".
    public int playpoint;

    // Start bonuses.
    public int Start_art;
    public int Start_unit;
    public int Start_gold;
    public int Start_jam;
    public int Start_relive;
    public int Start_attack;
    public int Start_criper;
    public int Start_speed;
    public int Start_Hp;
    public int Start_goodplay;

    private void Awake()
    {
        // The first one stays; the copy in a reloaded title scene removes itself.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        playpoint = PlayerPrefs.GetInt("playpoint");
    }
}
