// Headless stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: coroutines (by IEnumerator
// and by name with one argument), Invoke by name (private and non-void methods too), print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return go.GetComponentsInChildren(t, includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb && go != null && go.activeInHierarchy && !go.isAsset) Engine.EnabledChanged(mb, value);
            }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly string methodName;
        readonly IEnumerator routine;
        internal float waitUntil = -1f;
        internal bool done;
        internal Coroutine(IEnumerator routine, string methodName)
        {
            this.routine = routine; this.methodName = methodName;
        }

        // Runs the coroutine until its next yield (the scripts yield only WaitForSeconds).
        internal void Step()
        {
            try { done = !routine.MoveNext(); }
            catch (Exception e) { Engine.Report(e); done = true; }
            // Only WaitForSeconds delays the next step, and any other yielded value resumes on the
            // next frame, including a Coroutine returned by StartCoroutine; Unity makes a yielded
            // Coroutine wait until that coroutine has finished.
            if (!done && routine.Current is WaitForSeconds w) waitUntil = Time.time + w.seconds;
        }

        internal bool Ready()
        {
            if (done) return false;
            if (waitUntil >= 0f) { if (Time.time + 1e-5f < waitUntil) return false; waitUntil = -1f; }
            return true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        // Unity's by-name start passes at most one argument.
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Begin(routine, methodName);
        }
        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(routine, methodName);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines) if (c.methodName == methodName) c.done = true;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new Engine.Invocation { method = methodName, at = Time.time + time });
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
