// Headless stand-in for UnityEngine.GameObject: components, active state, layers, tags, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAsset;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        /// <summary>
        /// Only RectTransform in the list has an effect: it picks the transform type, and no listed
        /// component is added, whereas Unity adds each listed type.
        /// </summary>
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            isAsset = Engine.CreatingAssets;
            transform = rect ? new RectTransform() : new Transform();
            AttachRaw(transform);
            Engine.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parentField)
                    if (!t.gameObject.activeSelfField) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActiveChanged(this, now);
        }
        public void SetActiveRecursively(bool value)
        {
            foreach (Transform c in transform) c.gameObject.SetActiveRecursively(value);
            SetActive(value);
        }

        internal void AttachRaw(Component c) { c.go = this; components.Add(c); }
        internal Component AddComponentRaw(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            Engine.SerializationDefaults(c);
            AttachRaw(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            var c = AddComponentRaw(t);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t)
        {
            foreach (var c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type t, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            var c = GetComponent(t);
            if (c != null) return c;
            foreach (var ch in transform.children)
            {
                var r = ch.gameObject.GetComponentInChildren(t, includeInactive);
                if (r != null) return r;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(t, includeInactive, list);
            return list.ToArray();
        }
        void Collect(Type t, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in components) if (!c.destroyed && t.IsInstanceOfType(c)) list.Add(c);
            foreach (var ch in transform.children) ch.gameObject.Collect(t, includeInactive, list);
        }


        // Finds an active object by name, or by a path from a root object ("UI/Camera/Anchor").
        public static GameObject Find(string name) { return Find(name, true); }
        static GameObject Find(string name, bool activeOnly) { return FindAll(name, activeOnly).FirstOrDefault(); }
        // Every object at "A/B" (B children of any object named A); the host's lookups take inactive objects too.
        internal static IEnumerable<GameObject> FindAll(string name, bool activeOnly)
        {
            if (string.IsNullOrEmpty(name)) return Enumerable.Empty<GameObject>();
            var parts = name.Split('/');
            IEnumerable<GameObject> found = Engine.AllObjects().Where(g => g.name == parts[0]);
            foreach (var part in parts.Skip(1))
                found = found.SelectMany(g => g.transform.Cast<Transform>().Where(t => t.name == part && !t.destroyed).Select(t => t.gameObject)).ToArray();
            return found.Where(g => !activeOnly || g.activeInHierarchy);
        }

        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                // Components on an inactive object are still called here, while Unity sends no
                // messages to inactive objects.
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                var m = Engine.FindMethod(c.GetType(), method);
                if (m == null) continue;
                received = true;
                var ps = m.GetParameters();
                Engine.Call(c, m, ps.Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
    }
}
