/*
 * Places the camera rig's parent at a fixed offset above and behind the player with a 45 degree
 * pitch, then eases it toward that offset every frame unless GameManager's cutstart flag is set or
 * cameraGoGo's sequence is running. cameraGoGo stops the player and chains DOTween moves to
 * startpos and endpos, triggers the door animation, and finally hands control back to Update.
 */
using UnityEngine;
using DG.Tweening;

public class CameraManager : MonoBehaviour
{
    public float targetAspect = 16f / 9f;
    public GameObject Player;
    public Transform startpos;
    public Transform endpos;
    public bool cameraGo;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        Camera.main.fieldOfView = 18;

        transform.transform.position = Vector3.zero;

        transform.parent.position = Player.transform.position + new Vector3(0, 45.5f, -45f);
        transform.parent.transform.rotation = Quaternion.Euler(45, 0, 0);
        transform.transform.localRotation = Quaternion.Euler(0, 0, 0);


    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.Instance.cutstart)
        {
            if (!cameraGo)
            {
                // A factor of 2 * deltaTime closes a fixed share of the gap each frame: at 60 fps
                // that is about 0.033, so roughly 3.3% of the remaining distance.
                transform.parent.position = Vector3.Lerp(transform.parent.position, Player.transform.position + new Vector3(0, 45.5f, -45f), 2f * Time.deltaTime);
            }
        }

    }

    public void cameraGoGo()
    {
        cameraGo = true;
        transform.parent.transform.rotation = Quaternion.Euler(45, 0, 0);
        transform.transform.localRotation = Quaternion.Euler(0, 0, 0);
        GameManager.Instance.player.anim.SetTrigger("Stop");
        GameManager.Instance.player.anim.SetBool("Run", false);
        GameManager.Instance.player.GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
        // Each tween starts in the previous one's OnComplete, so the steps run strictly in order;
        // the repeated moves to startpos and to endpos act as pauses, and the whole sequence takes
        // about 4.2 seconds.
        transform.parent.DOMove(startpos.position, 0.5f).OnComplete(() =>
        {
            transform.parent.DOMove(startpos.position, 0.2f).OnComplete(() =>
            {

                transform.parent.DOMove(endpos.position, 2.5f).OnComplete(() =>
                {
                    GameManager.Instance.door.SetTrigger("open");
                    transform.parent.DOMove(endpos.position, 1).OnComplete(() =>
                    {
                        // Clearing cameraGo lets Update resume following the player.
                        cameraGo = false;
                    });
                });
            });
        });
        
    }
}
