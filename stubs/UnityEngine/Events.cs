// Stand-in for the Unity engine: UnityEvent and UnityAction (run-time listeners, and persistent calls set in a
// prefab as {"m_PersistentCalls": [{"m_Target": path, "m_MethodName": name, "m_ObjectArgument": path}]}).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Listeners added at run time are not serialized, so Instantiate gives a copy with none (as in Unity).
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        internal List<Delegate> m_Listeners = new List<Delegate>();

        internal List<Delegate> Listeners
        {
            get
            {
                if (m_Listeners == null)
                {
                    m_Listeners = new List<Delegate>();
                }
                return m_Listeners;
            }
        }

        internal void Add(Delegate d)
        {
            if (d != null)
            {
                Listeners.Add(d);
            }
        }

        internal void Remove(Delegate d)
        {
            if (d == null)
            {
                return;
            }
            List<Delegate> list = Listeners;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].Equals(d))
                {
                    list.RemoveAt(i);
                }
            }
        }

        // A snapshot, so listeners added or removed during Invoke do not break the loop.
        internal Delegate[] Snapshot()
        {
            return m_Listeners == null || m_Listeners.Count == 0 ? Array.Empty<Delegate>() : m_Listeners.ToArray();
        }

        // A call saved with the event: a method by name on a target object, with an optional object argument.
        [Serializable]
        public class PersistentCall
        {
            public Object m_Target;
            public string m_MethodName;
            public Object m_ObjectArgument;
        }

        [SerializeField]
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Calls each persistent call whose target still lives: the method takes the object argument,
        // the event's own arguments, or nothing.
        internal void InvokePersistent(params object[] args)
        {
            if (m_PersistentCalls == null)
            {
                return;
            }
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call == null || call.m_Target == null || string.IsNullOrEmpty(call.m_MethodName))
                {
                    continue;
                }
                foreach (System.Reflection.MethodInfo m in call.m_Target.GetType().GetMethods())
                {
                    if (m.Name != call.m_MethodName)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n == 1 && call.m_ObjectArgument != null)
                    {
                        m.Invoke(call.m_Target, new object[] { call.m_ObjectArgument });
                    }
                    else if (n == args.Length)
                    {
                        m.Invoke(call.m_Target, args);
                    }
                    else
                    {
                        continue;
                    }
                    break;
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction)d)();
            }
            InvokePersistent();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction<T0>)d)(arg0);
            }
            InvokePersistent(arg0);
        }
    }
}
