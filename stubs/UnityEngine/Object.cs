// Headless stand-in for UnityEngine.Object: names, Unity's "destroyed equals null", Instantiate as a
// deep copy with references inside the copy pointing at the copies, and Destroy deferred to the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get { return _name; } set { _name = value ?? ""; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object o) { return o is Object obj ? this == obj : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here; any other Object, such as a Component, fails
            // this cast, while Unity's Instantiate also clones components and other assets.
            return Cloner.Clone((GameObject)original);
        }
    }

    // Instantiate: copies the hierarchy, then the serialized fields of every component, remapping
    // references into the source hierarchy onto the copies (as Unity's Instantiate does).
    static class Cloner
    {
        internal static GameObject Clone(GameObject src)
        {
            var map = new Dictionary<Object, Object>();
            Engine.SuspendLifecycle++;
            GameObject root;
            try
            {
                root = CopyTree(src, null, map);
                root.name = src.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component sc) CopyFields(sc, pair.Value, map);
                foreach (var pair in map)
                    if (pair.Key is Transform st) ((Transform)pair.Value).CopyLocal(st);
            }
            finally { Engine.SuspendLifecycle--; }
            Engine.Awaken(root);
            return root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.layer = src.layer; go.tag = src.tag; go.activeSelfField = src.activeSelfField;
            map[src] = go; map[src.transform] = go.transform;
            if (parent != null) go.transform.SetParentRaw(parent);
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = go.AddComponentRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).enabledField = b.enabledField;
                map[c] = nc;
            }
            foreach (var child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            if (f.IsPublic) return true;
            return f.GetCustomAttribute<SerializeField>() != null;
        }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType()))
                if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || v is string || t.IsEnum || v is Delegate) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (t.IsValueType) return v;
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = Activator.CreateInstance(t);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }
}
