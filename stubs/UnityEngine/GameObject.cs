// Stand-in for UnityEngine (core): GameObject, Component and Behaviour with Unity's activation rules.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal bool active = true;
        internal bool keep;   // DontDestroyOnLoad
        internal bool asset;  // a prefab that lives outside the scene (Engine.NewPrefab)
        /// <summary>
        /// Any string can be assigned as a tag in this stub, while Unity throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Type t = types.FirstOrDefault(x => typeof(Transform).IsAssignableFrom(x)) ?? typeof(Transform);
            tf = (Transform)Activator.CreateInstance(t);
            tf.go = this;
            components.Add(tf);
            Engine.objects.Add(this);
            Engine.version++;
            foreach (Type c in types) if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
        }

        public Transform transform => tf;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        /// <summary>
        /// This stub gives the currently active scene for every object, unlike Unity, which gives
        /// the scene the object actually belongs to.
        /// </summary>
        public SceneManagement.Scene scene => SceneManagement.SceneManager.active;
        public bool activeInHierarchy => !destroyed && active && (tf.parentTf is null ? !asset : tf.parentTf.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            Engine.version++;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActivationChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            Engine.version++;
            if (typeof(Transform).IsAssignableFrom(t))
            {
                // a RectTransform replaces the plain Transform
                var nt = (Transform)Activator.CreateInstance(t);
                nt.go = this;
                tf.MoveTo(nt);
                components[components.IndexOf(tf)] = nt;
                tf = nt;
                return nt;
            }
            var c = (Component)Activator.CreateInstance(t);
            c.go = this;
            Cloner.InitSerialized(c);
            components.Add(c);
            if (activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool inactive)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform c in g.tf.children.ToArray()) Collect(c.gameObject, list, inactive);
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = tf; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>
        /// This stub does a plain string comparison, so an undefined tag just gives false, where
        /// Unity reports an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public static GameObject Find(string name)
        {
            // a path "A/B" is looked up from a root
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject r in Engine.objects.ToArray())
                    if (r.tf.parent == null && r.name == parts[0] && r.activeInHierarchy)
                    {
                        Transform t = r.tf.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        // A destroyed component's transform can't be read, as in Unity.
        public Transform transform => destroyed ? throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.") : go?.tf;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
        public bool CompareTag(string t) => go.tag == t;
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (go != null && go.activeInHierarchy && awoken) Engine.Message(this, value ? "OnEnable" : "OnDisable");
            }
        }
        internal bool awoken, started;
        public bool isActiveAndEnabled => on && go != null && go.activeInHierarchy;
    }

    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
