// Stand-in for UnityEngine.EventSystems: UIBehaviour and EventSystem (current system, selection, sending events).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject selected;
        bool selecting;

        // The first enabled EventSystem, or null.
        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[0] : null; }
            set { if (value != null) { systems.Remove(value); systems.Insert(0, value); } }
        }

        public GameObject currentSelectedGameObject { get { return selected; } }

        void OnEnable() { systems.Add(this); }
        void OnDisable() { systems.Remove(this); }

        public void UpdateModules() { }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        // Deselects the old selection, then selects the new one.
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            selecting = true;
            if (selected != this.selected)
            {
                Send<IDeselectHandler>(this.selected, h => h.OnDeselect(pointer));
                this.selected = selected;
                Send<ISelectHandler>(selected, h => h.OnSelect(pointer));
            }
            selecting = false;
        }

        // Sends to every script on go that handles T and is active and enabled (as ExecuteEvents.Execute does); a
        // handler's exception is logged and kept, and the others still get the event.
        internal static void Send<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            if (go == null) return;
            foreach (var c in go.GetComponents<Component>())
            {
                var h = c as T;
                var b = c as Behaviour;
                if (h != null && (b == null || b.isActiveAndEnabled))
                    try { call(h); } catch (Exception e) { Engine.Fail(e); }
            }
        }

        internal static void ResetState() { systems.Clear(); }
    }
}
