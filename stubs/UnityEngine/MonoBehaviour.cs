// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal bool m_StartQueued;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public bool useGUILayout { get; set; } = true;

        public bool runInEditMode { get; set; }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!CanRunCoroutine(routine.GetType().Name))
            {
                return null;
            }
            return CoroutineRunner.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Lifecycle.FindMessage(GetType(), methodName, value == null ? 0 : 1)
                ?? Lifecycle.FindMessage(GetType(), methodName, value == null ? 1 : 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanRunCoroutine(methodName))
            {
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            IEnumerator routine = m.Invoke(this, args) as IEnumerator;
            if (routine == null)
            {
                return null;
            }
            return CoroutineRunner.Start(this, routine, methodName);
        }

        bool CanRunCoroutine(string what)
        {
            if (m_GameObject == null || m_Destroyed || !m_GameObject.m_InWorld || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine '" + what + "' couldn't be started because the the game object '" +
                               (m_GameObject != null ? m_GameObject.name : "") + "' is inactive!");
                return false;
            }
            return true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return;
            }
            foreach (Coroutine c in m_Coroutines.ToArray())
            {
                if (ReferenceEquals(c.m_Routine, routine))
                {
                    CoroutineRunner.Stop(c);
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, this))
            {
                CoroutineRunner.Stop(routine);
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
            {
                if (c.m_MethodName == methodName)
                {
                    CoroutineRunner.Stop(c);
                }
            }
        }

        public void StopAllCoroutines()
        {
            if (m_Coroutines.Count == 0)
            {
                return;
            }
            foreach (Coroutine c in m_Coroutines.ToArray())
            {
                CoroutineRunner.Stop(c);
            }
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return EngineLoop.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineLoop.IsInvoking(this, methodName);
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = string.Empty;
            Lifecycle.Send(so, "Awake");
            Lifecycle.Send(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}
