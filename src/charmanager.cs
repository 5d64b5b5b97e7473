using UnityEngine;

// Character and weapon chosen on the title screen, kept across scenes.
public class charmanager : MonoBehaviour
{
    public static charmanager Instance { get; private set; }

    // 0 Luna, 1 Solar
    public int charcount;
    public int myweapon;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
