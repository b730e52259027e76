// Stand-in for UnityEngine.Events: UnityEvent<T0> with the persistent calls a scene file wires (target +
// method name; Instantiate remaps the targets onto the copies).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [System.Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [System.Serializable]
    public class UnityEvent<T0>
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        // Persistent calls reach public parameterless methods; a destroyed target is skipped, as Unity does.
        public void Invoke(T0 arg0)
        {
            foreach (var c in persistentCalls.ToArray())
                if (c.target != null) Engine.Call(c.target, c.target.GetType().GetMethod(c.methodName, System.Type.EmptyTypes), null);
        }
    }
}
