// Stand-in for the Unity engine: UnityEvent and UnityAction (runtime listeners; no persistent calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum PersistentListenerMode
    {
        EventDefined = 0,
        Void = 1,
        Object = 2,
        Int = 3,
        Float = 4,
        String = 5,
        Bool = 6
    }

    public enum UnityEventCallState
    {
        Off = 0,
        EditorAndRuntime = 1,
        RuntimeOnly = 2
    }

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

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        public int GetPersistentEventCount()
        {
            return 0;
        }

        public string GetPersistentMethodName(int index)
        {
            return string.Empty;
        }

        public Object GetPersistentTarget(int index)
        {
            return null;
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
        }

        // Host-side: how many run-time listeners are attached.
        public int ListenerCount
        {
            get { return m_Listeners == null ? 0 : m_Listeners.Count; }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction)d)();
            }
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
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2);
            }
        }
    }
}
