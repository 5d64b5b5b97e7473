using UnityEngine;

public class twojinawl : MonoBehaviour
{
    public float damage;
    public GameObject hiteff;
    /// <summary>
    /// On touching a Mob that has a monster component, applies dot with damage, 5 and hiteff, then
    /// GameManager's slow.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Mob") && other.GetComponent<monster>() != null)
        {
            other.GetComponent<monster>().dot(damage,5, hiteff);
            GameManager.Instance.slow(other.gameObject);
        }
    }
}
