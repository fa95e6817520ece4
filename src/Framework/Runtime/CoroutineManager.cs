/*
 * Lends coroutine hosts. GetCoroutine takes a released CoroutineBehaviour from a free stack, or
 * else makes a new GameObject under the root. Release stops the host's coroutines and pushes it
 * back for reuse. Initialize should run before the first GetCoroutine so that new hosts are
 * parented under the root.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Runtime
{
    /// <summary>
    /// Lends CoroutineBehaviours placed under the root; a released one stops its coroutines and
    /// waits to be lent again.
    /// </summary>
    public sealed class CoroutineManager : GameModule
    {
        private Transform m_Root;
        private readonly Stack<CoroutineBehaviour> m_Free = new Stack<CoroutineBehaviour>();

        public void Initialize(Transform root)
        {
            m_Root = root;
        }

        public CoroutineBehaviour GetCoroutine(object owner)
        {
            CoroutineBehaviour behaviour = null;
            // A free host whose GameObject was destroyed compares equal to null through Unity's
            // overloaded equality, so the loop pops past it to the next one.
            while (behaviour == null && m_Free.Count > 0)
            {
                behaviour = m_Free.Pop();
            }

            if (behaviour == null)
            {
                GameObject go = new GameObject("Coroutine");
                if (m_Root != null)
                {
                    go.transform.SetParent(m_Root, false);
                }

                behaviour = go.AddComponent<CoroutineBehaviour>();
            }

            return behaviour;
        }

        public void Release(CoroutineBehaviour behaviour)
        {
            if (behaviour == null)
            {
                return;
            }

            behaviour.StopAllCoroutines();
            m_Free.Push(behaviour);
        }

        public override void Shutdown()
        {
            base.Shutdown();
            m_Free.Clear();
        }
    }
}
