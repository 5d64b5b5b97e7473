// Stand-in for UnityEngine's Object.Instantiate: clones a hierarchy with its components and serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? pose)
        {
            if (!(original is GameObject) && !(original is Component) && !ReferenceEquals(original, null))
            {
                // an asset (ScriptableObject, Material...): a new one with the same fields
                var so = original;
                var copy = (Object)Activator.CreateInstance(so.GetType());
                CopyFields(so, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Build(src, map);
            foreach (var kv in map.ToArray())
                if (kv.Key is Component oc && !(oc is Transform)) CopyFields(oc, kv.Value, map);
                else if (kv.Key is Transform ot) CopyTransform(ot, (Transform)kv.Value, map);
            root.name = src.name + "(Clone)";

            Transform t = root.tf;
            if (pose.HasValue)
            {
                t.SetParent(parent, false);
                t.position = pose.Value.pos; t.rotation = pose.Value.rot;
            }
            else if (parent != null && worldStays)
            {
                t.localPosition = src.tf.position; t.localRotation = src.tf.rotation; t.localScale = src.tf.lossyScale;
                t.SetParent(parent, true);
            }
            else t.SetParent(parent, false);

            root.asset = false;
            root.active = src.active;
            Engine.version++;
            if (root.activeInHierarchy) Engine.ActivationChanged(root, true);
            return (Object)map[original];
        }

        // Builds the inactive skeleton: objects, transforms and empty components, recorded in the map.
        static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = false };
            map[src] = g;
            if (src.tf.GetType() != typeof(Transform)) g.AddComponent(src.tf.GetType());
            map[src.tf] = g.tf;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.tf.children)
            {
                GameObject cg = Build(child.gameObject, map);
                cg.active = child.gameObject.active;
                cg.tf.parentTf = g.tf;
                g.tf.children.Add(cg.tf);
            }
            return g;
        }

        static void CopyTransform(Transform s, Transform d, Dictionary<object, object> map)
        {
            d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
            for (Type t = s.GetType(); t != typeof(Transform); t = t.BaseType) CopyDeclared(t, s, d, map, true);
        }

        static void CopyFields(object s, object d, Dictionary<object, object> map)
        {
            for (Type t = s.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                CopyDeclared(t, s, d, map, t.Assembly == engine);
        }

        // The engine's own types copy all their state; the game's scripts copy what Unity serializes.
        static void CopyDeclared(Type t, object s, object d, Dictionary<object, object> map, bool all)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly && !all) continue;
                if (!all && !Serialized(f)) continue;
                f.SetValue(d, Value(f.GetValue(s), map));
            }
        }

        // Unity's serializer leaves no serialized list, array, string or [Serializable] object null on a new script.
        internal static void InitSerialized(object o, int depth = 0)
        {
            if (depth > 7) return;
            for (Type t = o.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.IsInitOnly || f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object v = Activator.CreateInstance(ft);
                        f.SetValue(o, v);
                        InitSerialized(v, depth + 1);
                    }
                }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsLiteral) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            Type t = f.FieldType;
            // Unity's serializer also skips nested collections, such as a List of Lists or a
            // multidimensional array, which pass this test and are copied here.
            return !typeof(Delegate).IsAssignableFrom(t) && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>));
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            // An inspector listener (UnityEvent) on a script inside the cloned hierarchy calls the clone's script, as Unity's does.
            if (v is Delegate del && del.Target is Object owner && map.TryGetValue(owner, out object clone))
                return Delegate.CreateDelegate(del.GetType(), clone, del.Method);
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            if (v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(Value(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                map[v] = copy;
                foreach (object e in list) copy.Add(Value(e, map));
                return copy;
            }
            if (v.GetType().IsSerializable || v.GetType().Assembly == engine)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(v.GetType());
                map[v] = copy;
                // Every field of a nested object is copied, serialized or not, and through the map
                // two fields that shared one object still share its copy. Unity's serializer
                // copies only the serialized fields and gives each such reference its own copy.
                for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, Value(f.GetValue(v), map));
                return copy;
            }
            // An object of a class not marked [Serializable] keeps the original's reference here.
            // Unity does not serialize such a field, so its clone keeps the value its own
            // initializer gave.
            return v;
        }
    }
}
