// Stand-in for UnityEngine.UI controls: Selectable, Button, ColorBlock, ScrollRect, LayoutRebuilder, plain state.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color selectedColor { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                float light = 245f / 255f;
                return new ColorBlock
                {
                    normalColor = Color.white, highlightedColor = new Color(light, light, light, 1f),
                    selectedColor = new Color(light, light, light, 1f)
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

        /// <summary>
        /// Only the control's own flag counts here. Unity's Selectable also returns false when a
        /// CanvasGroup above it forbids interaction.
        /// </summary>
        public virtual bool IsInteractable() { return m_Interactable; }

        /// <summary>
        /// Any pointer button selects the control here. Unity's reacts only to the left button and
        /// skips selection when navigation is None.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            var es = EventSystem.current;
            if (IsActive() && IsInteractable() && es != null) es.SetSelectedGameObject(gameObject, eventData);
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class ScrollRect : UIBehaviour
    {
        public bool vertical { get; set; } = true;
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// The body is empty, so nothing is laid out. Unity's rebuilds the layout under the given
        /// root at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
