// Stand-in for the Unity engine's player loop: the one public driver that the host program and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<(Object obj, float at)> delayed = new List<(Object, float)>();
        static readonly List<Object> pending = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static string sceneToLoad;
        static float fixedAccum;

        // Length of one frame in unscaled seconds.
        public static float FrameTime = 1f / 60f;
        // Exceptions thrown by scripts; logged and kept, the loop goes on as Unity's does.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        static partial void ResetUI();
        static partial void ResetLocalization();
        static partial void ResetTweens();
        static partial void ResetPlatform();
        static partial void UpdateTweens();
        static partial void UpdateDirectors();
        static partial void ApplyScreen();

        internal class InvokeCall { public MonoBehaviour target; public string method; public float at, repeat; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // A GameObject kept outside the scene, as a prefab asset: not updated, not found, cloned by Instantiate.
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.asset = true;
            version++;
            return go;
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            version++;
            objects.Clear(); coroutines.Clear(); invokes.Clear(); delayed.Clear(); pending.Clear(); scenes.Clear(); Exceptions.Clear();
            sceneToLoad = null; fixedAccum = 0;
            SceneManagement.SceneManager.active = new SceneManagement.Scene { name = "", isLoaded = true };
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0;
            // The seed is fixed at zero on each Reset, so runs repeat the same random values.
            // Unity seeds its generator differently on each start.
            Random.InitState(0);
            PlayerPrefs.values.Clear();
            Input.Clear(); InputSystem.Gamepad.device = null; gamepadInput = false;
            Physics.contacts.Clear();
            ResetUI(); ResetLocalization(); ResetTweens(); ResetPlatform();
        }

        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameTime * 0.5f;
            while (Time.unscaledTime < end) Step();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly FrameTime, however long its scripts take. Unity measures
            // the real time that passed.
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Input.NewFrame();

            // A Start written as a coroutine only returns its IEnumerator here, and that is
            // dropped, so the body never runs. Unity runs such a Start as a coroutine.
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Message(b, "Start"); }

            float dt = FrameTime * Time.timeScale;
            fixedAccum += dt;
            // No cap like Unity's Time.maximumDeltaTime limits this loop, so a large timeScale
            // runs every fixed step owed within the same frame.
            while (fixedAccum >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccum -= Time.fixedDeltaTime;
                // Time.time is not advanced through these steps, so FixedUpdate reads the previous
                // frame's time. In Unity, Time.time returns Time.fixedTime inside FixedUpdate.
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            Time.time += dt;

            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            UpdateDirectors();
            Broadcast("LateUpdate");
            UpdateTweens();
            EndOfFrame();
        }

        // Bumped by every change of objects, components or activity; the list of live components is rebuilt after one.
        internal static int version;
        static int cacheVersion = -1;
        static Component[] liveCache;

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            if (cacheVersion != version)
            {
                var list = new List<Component>();
                foreach (GameObject g in objects)
                    if (g.activeInHierarchy) list.AddRange(g.components);
                liveCache = list.ToArray();
                cacheVersion = version;
            }
            Component[] snapshot = liveCache;
            int v = version;
            foreach (Component c in snapshot)
                if (c is T t && !c.destroyed && (v == version || c.go.activeInHierarchy)) yield return t;
        }

        static void Broadcast(string method)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started && b.isActiveAndEnabled) Message(b, method);
        }

        internal static IEnumerable<T> FindAll<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            if (!includeInactive)
            {
                if (typeof(T).IsAssignableFrom(typeof(GameObject))) list.AddRange(objects.Where(g => g.activeInHierarchy).OfType<T>());
                list.AddRange(Live<Component>().OfType<T>());
                return list;
            }
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || g.transform.root.gameObject.asset) continue;
                if (g is T tg) list.Add(tg);
                foreach (Component c in g.components) if (c is T t && !c.destroyed) list.Add(t);
            }
            return list;
        }

        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out MethodInfo m)) return m;
            for (Type x = t; x != null && x != typeof(object) && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethod);
            return methods[(t, name, args)] = m;
        }

        // Calls a message on one script, if it has it; an exception is logged and kept.
        internal static object Message(Object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Fail(e.InnerException); return null; }
        }

        internal static void Fail(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void SendToAll(GameObject g, string name, object arg)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    if (arg == null) Message(b, name); else Message(b, name, arg);
                }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.go.activeInHierarchy) Message(b, "OnEnable");
        }

        // Sends Awake/OnEnable or OnDisable down a tree whose activeInHierarchy changed.
        internal static void ActivationChanged(GameObject g, bool now)
        {
            version++;
            foreach (Component c in g.components.ToArray())
            {
                if (now) Awaken(c);
                else if (c is Behaviour b && b.awoken && b.enabled)
                {
                    Message(b, "OnDisable");
                    if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
                }
            }
            foreach (Transform t in g.tf.children.ToArray())
                if (t.gameObject.active) ActivationChanged(t.gameObject, now);
        }

        internal static void ScheduleDestroy(Object o, float t)
        {
            if (t <= 0) { if (!pending.Contains(o)) pending.Add(o); }
            else delayed.Add((o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            version++;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) ActivationChanged(g, false);
                foreach (Transform t in g.tf.children.ToArray()) DestroyNow(t.gameObject);
                // every script's OnDestroy runs while its siblings are still there, as in Unity
                foreach (Component c in g.components.ToArray()) if (c is Behaviour b && b.awoken) Message(c, "OnDestroy");
                foreach (Component c in g.components) c.destroyed = true;
                g.tf.parentTf?.children.Remove(g.tf);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject. Unity refuses with an
                // error and destroys nothing.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b && b.awoken && b.enabled && c.go.activeInHierarchy) Message(c, "OnDisable");
                if (c is Behaviour b2 && b2.awoken) Message(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
            if (o is MonoBehaviour mb2) StopCoroutines(mb2, x => true);
        }

        static void EndOfFrame()
        {
            ApplyScreen();
            foreach (var d in delayed.ToArray())
                if (d.at <= Time.time) { delayed.Remove(d); if (!pending.Contains(d.obj)) pending.Add(d.obj); }
            while (pending.Count > 0)
            {
                Object o = pending[0];
                pending.RemoveAt(0);
                DestroyNow(o);
            }
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                SceneManagement.SceneManager.active.isLoaded = false;
                foreach (GameObject g in objects.ToArray())
                    if (g.tf.parentTf == null && !g.keep && !g.asset) DestroyNow(g);
                SceneManagement.SceneManager.active = new SceneManagement.Scene { name = name, isLoaded = true };
                if (scenes.TryGetValue(name, out Action build)) build();
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, method = method };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
        }

        static bool Waiting(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time < c.until;
                case Coroutine inner: return !inner.done;
                case CustomYieldInstruction y: return y.keepWaiting;
                default: return false;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
                if (!Waiting(c)) Advance(c);
            }
        }

        // Runs a coroutine to its next yield.
        static void Advance(Coroutine c)
        {
            while (!c.done && c.stack.Count > 0)
            {
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Fail(ex); more = false; c.stack.Clear(); }
                if (!more) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
                object y = e.Current;
                c.wait = y;
                if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeCall { target = target, method = method, at = Time.time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (InvokeCall i in invokes.OrderBy(x => x.at).ToArray())
            {
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.at > Time.time) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (FindMethod(i.target.GetType(), i.method, 0) == null)
                    Debug.LogError($"Trying to Invoke method: {i.target.GetType().Name}.{i.method} couldn't be called.");
                else Message(i.target, i.method);
            }
        }
    }
}
