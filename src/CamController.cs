using UnityEngine;

public class CamController : MonoBehaviour
{
    public float speed = 1f;
    public float rotSpeed = 1f;

    Vector3 step = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        step = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame this vector is overwritten with just this frame's step, so it holds a delta,
        // not a position; the start height is no step.
        step.z = Input.GetAxis("Horizontal") * -speed * Time.deltaTime;
        step.x = Input.GetAxis("Vertical") * speed * Time.deltaTime;
        step.y = 0;

        this.transform.Translate(step, Space.Self);

        // Holding both keys cancels the rotation.
        if (Input.GetKey("q"))
        {
            this.transform.Rotate(new Vector3(0, rotSpeed * Time.deltaTime, 0));
        }
        if (Input.GetKey("e"))
        {
            this.transform.Rotate(new Vector3(0, rotSpeed * Time.deltaTime * -1, 0));
        }
    }
}
