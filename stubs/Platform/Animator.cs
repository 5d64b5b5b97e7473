// Stand-in for UnityEngine.Animator: keeps the parameters, triggers and state it is told; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string lastTrigger;                  // last SetTrigger name (for tests)
        public List<string> triggers = new List<string>(); // every SetTrigger, in order (for tests)
        Dictionary<string, object> _params = new Dictionary<string, object>();

        public void SetTrigger(string name) { lastTrigger = name; triggers.Add(name); _params[name] = true; }
        public void SetBool(string name, bool value) { _params[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetFloat(string name, float value) { _params[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInteger(string name, int value) { _params[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return default; }

        T Get<T>(string name) { return _params.TryGetValue(name, out var v) && v is T t ? t : default; }
    }

    public struct AnimatorStateInfo { }
}
