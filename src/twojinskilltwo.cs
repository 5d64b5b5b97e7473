using UnityEngine;

public class twojinskilltwo : MonoBehaviour
{
    public Twojinskilltwo_1[] pres;
    public bool The_afterlife;
    /// <summary>
    /// Hands this object's twojinawl damage and The_afterlife to the first four fragments, enables
    /// their colliders, and detaches them so they remain after this object is destroyed.
    /// </summary>
    public void twojin()
    {
        for(int i = 0; i < 4; i++)
        {
            pres[i].damage = GetComponent<twojinawl>().damage;
            pres[i].The_afterlife = The_afterlife;
            pres[i].GetComponent<Collider>().enabled = true;
            pres[i].transform.SetParent(null);
        }
        Destroy(gameObject);
    }
}
