/*
 * A tutorial trigger: a plain sphere advances the step when the player enters it. A cannon sphere
 * counts only its first player-attack hit, and the third counted hit removes the step's prefab and
 * advances.
 */
using UnityEngine;

public class TutorialShpere : MonoBehaviour
{
    bool onebounce;
    public bool thiscannon;
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") && !thiscannon) {
            TutorialManager.Instance.NextLevel();
            Destroy(gameObject);
        }
        // onebounce stops one sphere from counting twice.
        if (!onebounce && other.CompareTag("Player_Attack") && thiscannon)
        {
            onebounce = true;
            TutorialManager.Instance.cannonCount++;
            if(TutorialManager.Instance.cannonCount >= 3)
            {
                Destroy(TutorialManager.Instance.level[TutorialManager.Instance.levelCount].pre);
                TutorialManager.Instance.NextLevel();
            }
        }
    }
}
