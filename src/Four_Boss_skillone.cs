using DG.Tweening;
using UnityEngine;
public class Four_Boss_skillone : MonoBehaviour
{
    public float destime = 5;
    public GameObject skillpre;
    public float addpower = 400;
	    void Start()
    {
        // Grows to scale 4 over destime seconds, then destroys itself.
        transform.DOScale(4, destime).OnComplete(()=> {Destroy(this.gameObject);});
    }
    private void OnDisable() {
        // Any disable, including destruction, fires eight projectiles 45° apart, one unit up, each
        // carrying this object's damage; not while its scene is being unloaded.
        if (!gameObject.scene.isLoaded) return;
        for(int i = 0; i<8; i++)
        {
            GameObject skillobj = Instantiate(skillpre, this.transform.position +  new Vector3(0, 1, 0), Quaternion.Euler(0, 45 * i, 0));
            skillobj.GetComponent<Attack_Player>().damage = GetComponent<Attack_Player>().damage;
            skillobj.GetComponent<Rigidbody>().AddForce(skillobj.transform.forward * addpower);
        }
    }
}
