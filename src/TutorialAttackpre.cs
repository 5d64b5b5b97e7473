/*
 * Tutorial step that freezes the game when the player comes within 5 units, then waits for Space
 * or Keypad 0 to start the player's dash, unfreeze, remove the current level's target object and
 * advance the tutorial.
 */
using UnityEngine;

public class TutorialAttackpre : MonoBehaviour
{
    bool targeton = false, onecoin=false;
    private void Update()
    {
        if(Vector3.Distance(GameManager.Instance.player.transform.position, this.transform.position) < 5 && !targeton)
        {
            targeton = true;
            // Update and key input keep running at timeScale 0, so the wait below still works.
            Time.timeScale = 0;
        }
        if (targeton&&!onecoin)
        {
            if (Input.GetKeyDown(KeyCode.Space)|| Input.GetKeyDown(KeyCode.Keypad0))
            {
                // The dash runs on the player: this target is destroyed below, which would stop it mid-dash.
                GameManager.Instance.player.StartCoroutine(GameManager.Instance.player.dashstart(GameManager.Instance.player.transform.forward.normalized));
                Time.timeScale = 1;
                Destroy(TutorialManager.Instance.level[TutorialManager.Instance.levelCount].pre);
                TutorialManager.Instance.NextLevel();
                // onecoin makes the key press count only once.
                onecoin = true;
            }
        }
    }
  
}
