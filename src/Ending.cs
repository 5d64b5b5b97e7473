/*
 * Resets time to normal speed and loads the Main scene, or fires the Go trigger on one of the
 * first three animators.
 */
using UnityEngine;

public class Ending : MonoBehaviour
{
    public Animator[] anim;
    public void Gomain()
    {
        Time.timeScale = 1;
        LoadingSceneManager.LoadScene("Main");
    }
    public void Go_one()
    {
        anim[0].SetTrigger("Go");
    }
    public void Go_two()
    {
        anim[1].SetTrigger("Go");
    }
    public void Go_three()
    {
        anim[2].SetTrigger("Go");
    }
}
