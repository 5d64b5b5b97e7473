/*
 * boxOn and boxoff enable or disable col, while the hit-box pair switches hitBox's trigger flag
 * and skips it when unassigned.
 */
using UnityEngine;

public class test : MonoBehaviour
{
    public Collider col;

    public BoxCollider hitBox;

    public void boxOn()
    {
        col.enabled = true;
    }
    public void boxoff()
    {
        col.enabled = false;
    }
    public void EnableHitBox()
    {
        if (hitBox != null)
        {
            hitBox.isTrigger = true;
        }
    }
    public void DisableHitBox()
    {
        if (hitBox != null)
        {
            hitBox.isTrigger = false;
        }
    }
}
