using TMPro;
using UnityEngine;

// Event mode run timer on unscaled time (it keeps going while the shop pauses the game).
// The time is kept in StartManager.savetime, so a retry goes on from it.
public class UnscaledTimer : MonoBehaviour
{
    public TextMeshProUGUI timerText;
    float time;
    bool running = true;

    private void Start()
    {
        if (StartManager.Instance != null)
        {
            time = StartManager.Instance.savetime;
        }
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        time += Time.unscaledDeltaTime;
        if (StartManager.Instance != null)
        {
            StartManager.Instance.savetime = time;
        }
        timerText.text = ((int)(time / 60)).ToString("00") + ":" + (time % 60).ToString("00.00");
    }

    public void StopTimer()
    {
        running = false;
    }
}
