/*
 * Latches the Q or joystick button 4 press and the right-click or joystick button 5 press, in any
 * order or frames; once both are set it advances the tutorial and destroys itself, so NextLevel
 * fires once.
 */
using UnityEngine;

public class tutorialSkill : MonoBehaviour
{
    public bool skillQ;
    public bool skillM;
    private void Update()
    {
        if (!skillQ)
        {
            if(Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.JoystickButton4))
            {
                skillQ = true;
            }
        }
        if(!skillM)
        {
            if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.JoystickButton5))
            {
                skillM = true;
            }
        }
        if (skillM && skillQ)
        {
            TutorialManager.Instance.NextLevel();
            Destroy(gameObject);
        }
    }
}
