// Stand-in for UnityEngine.Events: UnityEvent<T0> with the persistent calls a scene file wires (target +
// method name, and an optional object argument; Instantiate remaps the targets onto the copies).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [System.Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public Object argument;
    }

    [System.Serializable]
    public class UnityEvent<T0>
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName, Object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        // Persistent calls reach public methods with no parameter, or one taking the call's object argument;
        // a destroyed target is skipped, as Unity does.
        public void Invoke(T0 arg0)
        {
            foreach (var c in persistentCalls.ToArray())
                if (c.target != null)
                {
                    var args = c.argument == null ? null : new object[] { c.argument };
                    Engine.Call(c.target, c.target.GetType().GetMethod(c.methodName, args == null ? System.Type.EmptyTypes : new[] { c.argument.GetType() }), args);
                }
        }
    }
}
