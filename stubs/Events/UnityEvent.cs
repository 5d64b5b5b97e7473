// Stand-in for UnityEngine.Events: UnityAction and UnityEvent (inspector listeners are modelled as listeners added in code).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }

        // Runs over a copy so a listener may add or remove listeners.
        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }
}
