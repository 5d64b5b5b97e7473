using UnityEngine;

// Luna's right-click shot: it flies out, turns back after a moment and ends when it reaches the hero.
public class lunaskill : MonoBehaviour
{
    public Transform player;
    float time;
    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time < 0.5f || player == null)
            return;
        Vector3 dir = player.position - transform.position;
        dir.y = 0;
        if (dir.magnitude < 1)
        {
            Destroy(gameObject);
            return;
        }
        // Keeps its launch speed on the way back, at least 15.
        rb.linearVelocity = dir.normalized * Mathf.Max(rb.linearVelocity.magnitude, 15);
    }
}
