using UnityEngine;
using UnityEngine.UI;

public class uilockeff : MonoBehaviour
{
    [SerializeField] private Graphic uiGraphic;
    void Start()
    {
        if (uiGraphic == null)
        {
            uiGraphic = GetComponent<Graphic>();
            // Works on a copy of the material so the changes do not reach the shared original.
            uiGraphic.material = Instantiate(uiGraphic.material);
        }
    }
    void Update()
    {
        if (uiGraphic != null)
        {
            // Passes unscaled time so the effect still animates while timeScale is 0.
            uiGraphic.material.SetFloat("_UnscaledTime", Time.unscaledTime);
        }
    }
}
