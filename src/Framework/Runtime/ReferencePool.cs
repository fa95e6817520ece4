using System;
using System.Collections.Generic;

namespace Framework.Runtime
{
    /// <summary>
    /// One free list per type. Acquire takes a free object or makes a new one; Release clears it
    /// and puts it back.
    /// </summary>
    public static class ReferencePool
    {
        private static readonly Dictionary<Type, Queue<IReference>> s_Pools = new Dictionary<Type, Queue<IReference>>();

        public static T Acquire<T>() where T : class, IReference, new()
        {
            lock (s_Pools)
            {
                Queue<IReference> pool;
                if (s_Pools.TryGetValue(typeof(T), out pool) && pool.Count > 0)
                {
                    return (T)pool.Dequeue();
                }
            }

            return new T();
        }

        public static void Release<T>(T reference) where T : class, IReference
        {
            Release((IReference)reference);
        }

        public static void Release(IReference reference)
        {
            if (reference == null)
            {
                throw new GameException("Reference is invalid.");
            }

            reference.Clear();
            lock (s_Pools)
            {
                Queue<IReference> pool;
                if (!s_Pools.TryGetValue(reference.GetType(), out pool))
                {
                    pool = new Queue<IReference>();
                    s_Pools.Add(reference.GetType(), pool);
                }

                // A second release of the same object would hand it out twice, so it is kept once.
                if (!pool.Contains(reference))
                {
                    pool.Enqueue(reference);
                }
            }
        }
    }
}
