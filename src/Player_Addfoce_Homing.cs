using UnityEngine;

// A launched shot that flies free for homingtime seconds, then keeps pushing itself toward its target.
public class Player_Addfoce_Homing : MonoBehaviour
{
    public GameObject target;
    public float homingtime = 1f;
    float time;
    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        time += Time.deltaTime;
        if (time < homingtime || target == null)
            return;
        Vector3 dir = target.transform.position - transform.position;
        dir.y = 0;
        rb.AddForce(dir.normalized * 20);
    }
}
