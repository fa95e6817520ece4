// Stand-in for the Unity engine: MonoBehaviour (coroutines) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal bool m_StartQueued;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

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
            return CoroutineRunner.Start(this, routine);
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
    }
}
