/*
 * When destroyed, bursts into copies of ten_boss_skill_4des flying outward from its position: 4
 * copies 90 degrees apart, or 8 copies 45 degrees apart when thistwopage is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Ten_Boss_skill_4 : MonoBehaviour
{
    public GameObject ten_boss_skill_4des;

    public bool thistwopage;
    private void OnDestroy()
    {
        if (!thistwopage)
        {
            for (int i = 0; i < 4; i++)
            {
                GameObject pre = Instantiate(ten_boss_skill_4des, transform.position, transform.rotation);

                // i times 90 gives 0, 90, 180 and 270 degrees relative to this object's facing;
                // each copy is pushed once with force 600.
                pre.transform.rotation *= Quaternion.Euler(0f, (90) * i, 0f);


                pre.GetComponent<Rigidbody>().AddForce(pre.transform.forward * 600);

            }
        }
        else
        {
            for (int i = 0; i < 8; i++)
            {
                GameObject pre = Instantiate(ten_boss_skill_4des, transform.position, transform.rotation);

                pre.transform.rotation *= Quaternion.Euler(0f, (45) * i, 0f);


                pre.GetComponent<Rigidbody>().AddForce(pre.transform.forward * 600);
            }
        }
        

    }
}
