// The headless engine behind the UnityEngine stand-in: the object registry, Unity's lifecycle (Awake when
// created active, OnEnable, Start before the first Update and deferred while inactive, Update, LateUpdate,
// FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit), the frame loop, Invokes, coroutines and deferred
// Destroy. The host (host/) drives it: it builds scenes, runs frames and delivers input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public string method; public float at; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int SuspendLifecycle;
        internal static bool CreatingAssets;

        /// <summary>Exceptions thrown by game code, logged as Unity logs them; the host and tests read this.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Set by Application.LoadLevel; the host loads it after the frame.</summary>
        public static string PendingScene;
        /// <summary>Set by Application.Quit; the host sends OnApplicationQuit after the frame and stops.</summary>
        public static bool QuitRequested;
        public static string ResourcesRoot = "Resources";
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        // ---- host API ----
        public static void SetExecutionOrder(Type t, int order) { executionOrder[t] = order; }
        /// <summary>Objects created inside this call are prefab assets: never in the scene, never updated.</summary>
        public static void CreateAsset(string path, Func<GameObject> build)
        {
            bool was = CreatingAssets; CreatingAssets = true;
            try { Assets[path] = build(); } finally { CreatingAssets = was; }
        }
        public static Object GetAsset(string path) { return Assets.TryGetValue(path, out var a) ? a : null; }
        /// <summary>Builds a scene: fields are set inside build, then Awake/OnEnable run as on a scene load.</summary>
        public static void LoadScene(string name, Action build)
        {
            Application.loadedLevelName = name;
            SuspendLifecycle++;
            try { build(); }
            finally { SuspendLifecycle--; }
            foreach (var go in Roots().ToArray()) Awaken(go);
        }
        /// <summary>The n-th scene object by name or path, active ones first, then inactive ones, for the host's commands.</summary>
        public static GameObject FindAny(string name, int n = 0) { return GameObject.FindAll(name, false).OrderBy(g => !g.activeInHierarchy).ElementAtOrDefault(n); }
        /// <summary>Starts afresh: no objects, assets, time or logged exceptions (a new run of the game).</summary>
        public static void Reset()
        {
            Clear();
            foreach (var go in objects.ToArray()) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); Assets.Clear(); Exceptions.Clear();
            PendingScene = null; QuitRequested = false;
            Time.time = 0f; Time.timeScale = 1f;
        }
        /// <summary>Destroys every scene object (a scene change).</summary>
        public static void Clear()
        {
            foreach (var go in Roots().ToArray()) DestroyNow(go);
            destroyQueue.Clear();
        }
        public static void Quit()
        {
            foreach (var b in Sorted()) if (b.go.activeInHierarchy) CallMessage(b, "OnApplicationQuit");
        }

        /// <summary>One frame of dt seconds of real time.</summary>
        public static void Frame(float dt)
        {
            // Nothing caps the step, whereas Unity limits deltaTime to Time.maximumDeltaTime; here
            // a dt of 2 at timeScale 1 advances time by the full 2.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame with the frame's scaled
            // delta. Unity instead runs them zero or more times per frame at its fixed timestep,
            // so a 0.1 s frame at a 0.02 s step gives five FixedUpdate calls there and one here.
            foreach (var b in Live()) CallMessage(b, "FixedUpdate");
            Physics.Step(Time.deltaTime);
            foreach (var b in Live()) CallMessage(b, "Update");
            foreach (var b in Sorted()) RunInvokes(b);
            foreach (var b in Sorted()) RunCoroutines(b);
            DG.Tweening.TweenManager.Update();
            Animation.Advance(Time.deltaTime);
            foreach (var b in Live()) CallMessage(b, "LateUpdate");
            Input.EndFrame();
            FlushDestroy();
        }

        // ---- registry ----
        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.isAsset && !g.destroyed).ToArray(); }
        internal static IEnumerable<GameObject> Roots() { return AllObjects().Where(g => g.transform.parentField == null); }

        static IEnumerable<MonoBehaviour> Sorted()
        {
            return behaviours.Where(b => !b.destroyed)
                .OrderBy(b => executionOrder.TryGetValue(b.GetType(), out var o) ? o : 0).ToArray();
        }
        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var b in Sorted())
                if (!b.destroyed && b.started && b.enabledField && b.go.activeInHierarchy) yield return b;
        }

        // ---- lifecycle ----
        internal static void SerializationDefaults(Component c)
        {
            if (!(c is MonoBehaviour)) return;
            foreach (var f in Cloner.Fields(c.GetType()))
            {
                if (!Cloner.Serialized(f) || f.GetValue(c) != null) continue;
                var t = f.FieldType;
                // Only strings, arrays and List<> fields get empty values, whereas Unity also
                // fills a null field of a serializable custom class with a new instance.
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.go.isAsset) { behaviours.Add(mb); if (SuspendLifecycle == 0 && !c.go.isAsset && c.go.activeInHierarchy) Wake(mb); }
        }

        // Awake and OnEnable for the active behaviours of a hierarchy that has just come alive.
        internal static void Awaken(GameObject root)
        {
            if (root.isAsset) return;
            var list = new List<MonoBehaviour>();
            Gather(root, list);
            foreach (var b in list.OrderBy(b => executionOrder.TryGetValue(b.GetType(), out var o) ? o : 0))
                if (!b.destroyed && b.go.activeInHierarchy) Wake(b);
        }
        static void Gather(GameObject go, List<MonoBehaviour> list)
        {
            foreach (var c in go.components)
                if (c is MonoBehaviour mb) { if (!behaviours.Contains(mb)) behaviours.Add(mb); list.Add(mb); }
            foreach (var ch in go.transform.children) Gather(ch.gameObject, list);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; CallMessage(b, "Awake"); }
            if (b.enabledField && !b.destroyed && b.go.activeInHierarchy) CallMessage(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.isAsset || SuspendLifecycle > 0) return;
            var list = new List<MonoBehaviour>();
            Gather(go, list);
            foreach (var b in list)
            {
                if (b.destroyed || b.go.activeInHierarchy != active) continue;
                if (active) Wake(b);
                else
                {
                    b.coroutines.Clear();
                    if (b.enabledField && b.awoken) CallMessage(b, "OnDisable");
                }
            }
        }
        internal static void EnabledChanged(MonoBehaviour b, bool enabled)
        {
            if (SuspendLifecycle > 0) return;
            if (enabled) Wake(b); else if (b.awoken) CallMessage(b, "OnDisable");
        }

        static void RunStarts()
        {
            foreach (var b in Sorted()) EnsureStarted(b);
        }
        internal static void EnsureStarted(MonoBehaviour b)
        {
            if (b.started || b.destroyed || !b.awoken || !b.enabledField || !b.go.activeInHierarchy) return;
            b.started = true;
            CallMessage(b, "Start");
        }

        static void RunInvokes(MonoBehaviour b)
        {
            if (b.invokes.Count == 0 || b.destroyed) return;
            foreach (var inv in b.invokes.ToArray())
            {
                if (Time.time + 1e-5f < inv.at || b.destroyed) continue;
                b.invokes.Remove(inv);
                EnsureStarted(b);
                var m = FindMethod(b.GetType(), inv.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(b, m, null);
            }
        }
        static void RunCoroutines(MonoBehaviour b)
        {
            if (b.coroutines.Count == 0) return;
            foreach (var c in b.coroutines.ToArray())
                if (!b.destroyed && c.Ready()) c.Step();
            b.coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add((obj, Time.time + t)); }
        static void FlushDestroy()
        {
            foreach (var d in destroyQueue.ToArray())
            {
                if (Time.time + 1e-5f < d.at) continue;
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) Detach(c, active);
                go.transform.SetParentRaw(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Detach(c, c.go.activeInHierarchy);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void Detach(Component c, bool active)
        {
            if (c is MonoBehaviour b)
            {
                if (active && b.enabledField && b.awoken) CallMessage(b, "OnDisable");
                if (b.awoken) CallMessage(b, "OnDestroy");
                b.coroutines.Clear(); b.invokes.Clear();
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // ---- reflection ----
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var cached)) return cached;
            MethodInfo found = null;
            for (var k = t; k != null && found == null; k = k.BaseType)
                foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0)) found = m;
            return methods[(t, name)] = found;
        }
        static void CallMessage(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) Call(b, m, null);
        }
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }
        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
