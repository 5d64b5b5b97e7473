// Stand-in for UnityEngine.UI controls: Selectable, Button, ColorBlock, ScrollRect, LayoutRebuilder, plain state.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                float light = 245f / 255f, dark = 200f / 255f;
                return new ColorBlock
                {
                    normalColor = Color.white, highlightedColor = new Color(light, light, light, 1f),
                    pressedColor = new Color(dark, dark, dark, 1f), selectedColor = new Color(light, light, light, 1f),
                    disabledColor = new Color(dark, dark, dark, 128f / 255f)
                };
            }
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        bool m_Interactable = true;

        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        // Turning a selected control off drops it from the selection, as in Unity.
        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                m_Interactable = value;
                var es = EventSystem.current;
                if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
            }
        }

        public virtual bool IsInteractable() { return m_Interactable; }

        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            var es = EventSystem.current;
            if (IsActive() && IsInteractable() && es != null) es.SetSelectedGameObject(gameObject, eventData);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public bool vertical { get; set; } = true;
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
