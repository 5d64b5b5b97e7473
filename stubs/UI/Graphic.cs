// Stand-in for UnityEngine.UI graphics: Graphic, MaskableGraphic, Image, GraphicRaycaster, plain state.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultMaterial;
        Material m_Material;

        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;

        // A graphic needs a RectTransform (Unity's RequireComponent): one replaces the plain Transform when missing.
        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }

        protected virtual void Awake() { _ = rectTransform; }

        // Without its own material a graphic shares the default one, as in Unity.
        public virtual Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                if (defaultMaterial == null) defaultMaterial = new Material();
                return defaultMaterial;
            }
            set { m_Material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        // Hits the active raycast-target graphics under this canvas whose rect holds the point, top-most (last drawn) first.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                var g = graphics[i];
                if (g.raycastTarget && g.isActiveAndEnabled && g.rectTransform != null && g.rectTransform.Contains(eventData.position))
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}
