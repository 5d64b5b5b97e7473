/*
 * Each physics step, eases this object toward the target's position and, while a target is set,
 * uses the scroll wheel to change the camera's field of view.
 */
using UnityEngine;

public class CamHolder : MonoBehaviour
{
    public Transform cam_target;
    public Camera cam;
    public float smooth = 0.5f;
    public float rotSpeed = 50f;
    public float zoomSpeed = 3f;
    Vector3 start_pos; 
    void Start()
    {
        start_pos = this.transform.position;
    }

    void FixedUpdate()
    {
        if (cam_target != null)
        {
            Vector3 target_pos = cam_target.position;

            // Moves a fixed fraction of the remaining gap each step, e.g. 0.5 * 0.02 = 1%, so the
            // follow slows as it closes in.
            this.transform.position = Vector3.Lerp(this.transform.position, target_pos, smooth * Time.deltaTime);

            if (Input.mouseScrollDelta.y < 0)
            {
                cam.fieldOfView += zoomSpeed * Time.deltaTime;
            }
            if (Input.mouseScrollDelta.y > 0)
            {
                cam.fieldOfView -= zoomSpeed * Time.deltaTime;
            }
        }
    }
}
