/*
 * Routes events by integer id to handlers stored per id. Fire and every read of the queue lock it;
 * Update drains the queue on the caller's thread, while FireNow handles an event at once. After
 * handling, the args go back to ReferencePool, so no handler may keep them. The mode flags decide
 * whether an id may have several handlers and whether an event with no handler throws.
 */
using System;
using System.Collections.Generic;

namespace Framework.Runtime
{
    [Flags]
    public enum EventPoolMode
    {
        Default = 0,
        AllowNoHandler = 1,
        AllowMultiHandler = 2,
    }

    /// <summary>
    /// Handlers keyed by event id. Fire queues the event until Update; FireNow dispatches at once.
    /// A dispatched event goes back to the reference pool.
    /// </summary>
    public sealed class EventPool<T> where T : BaseEventArgs
    {
        private struct EventNode
        {
            public object Sender;
            public T Args;
        }

        /// <summary>
        /// A list can stay empty after Unsubscribe, and HandleEvent then treats the id as having no
        /// handler.
        /// </summary>
        private readonly Dictionary<int, List<EventHandler<T>>> m_EventHandlers = new Dictionary<int, List<EventHandler<T>>>();
        private readonly Queue<EventNode> m_Events = new Queue<EventNode>();
        private readonly EventPoolMode m_EventPoolMode;
        /// <summary>
        /// Fallback that runs only when the id has no handler in its list.
        /// </summary>
        private EventHandler<T> m_DefaultHandler;

        public EventPool(EventPoolMode mode)
        {
            m_EventPoolMode = mode;
        }

        public int EventHandlerCount
        {
            get
            {
                int count = 0;
                foreach (var handlers in m_EventHandlers.Values)
                {
                    count += handlers.Count;
                }

                return count;
            }
        }

        public int EventCount
        {
            get
            {
                lock (m_Events)
                {
                    return m_Events.Count;
                }
            }
        }

        public int Count(int id)
        {
            List<EventHandler<T>> handlers;
            return m_EventHandlers.TryGetValue(id, out handlers) ? handlers.Count : 0;
        }

        public bool Check(int id, EventHandler<T> handler)
        {
            List<EventHandler<T>> handlers;
            return handler != null && m_EventHandlers.TryGetValue(id, out handlers) && handlers.Contains(handler);
        }

        public void Subscribe(int id, EventHandler<T> handler)
        {
            if (handler == null)
            {
                throw new GameException("Event handler is invalid.");
            }

            List<EventHandler<T>> handlers;
            if (!m_EventHandlers.TryGetValue(id, out handlers))
            {
                handlers = new List<EventHandler<T>>();
                m_EventHandlers.Add(id, handlers);
            }
            else if ((m_EventPoolMode & EventPoolMode.AllowMultiHandler) == 0 && handlers.Count > 0)
            {
                // Without AllowMultiHandler, a second Subscribe for an id throws, but an empty
                // list left by Unsubscribe accepts a new handler.
                throw new GameException(string.Format("Event '{0}' not allow multi handler.", id));
            }

            // Duplicates are not checked, so in multi-handler mode a handler added twice runs
            // twice per event.
            handlers.Add(handler);
        }

        public void Unsubscribe(int id, EventHandler<T> handler)
        {
            if (handler == null)
            {
                throw new GameException("Event handler is invalid.");
            }

            List<EventHandler<T>> handlers;
            if (m_EventHandlers.TryGetValue(id, out handlers))
            {
                // List.Remove drops only the first match, so a handler subscribed twice must be
                // unsubscribed twice; an unknown id or handler does nothing.
                handlers.Remove(handler);
            }
        }

        public void SetDefaultHandler(EventHandler<T> handler)
        {
            m_DefaultHandler = handler;
        }

        public void Fire(object sender, T e)
        {
            lock (m_Events)
            {
                m_Events.Enqueue(new EventNode { Sender = sender, Args = e });
            }
        }

        public void FireNow(object sender, T e)
        {
            // Handles the event on the caller's thread, ahead of any queued events, and a
            // no-handler exception reaches the caller.
            HandleEvent(sender, e);
        }

        public void Update(float elapseSeconds, float realElapseSeconds)
        {
            // Only the events queued before this call run now; those fired by a handler wait for
            // the next Update.
            int count = EventCount;
            // EventCount is read once. With 2 events queued and a handler firing a third, this
            // pass handles 2 and leaves 1 for the next Update.
            while (count-- > 0)
            {
                EventNode node;
                lock (m_Events)
                {
                    node = m_Events.Dequeue();
                }

                // If a handler throws here, the loop ends and the events not yet taken stay queued
                // for the next Update.
                HandleEvent(node.Sender, node.Args);
            }
        }

        public void Shutdown()
        {
            lock (m_Events)
            {
                m_Events.Clear();
            }

            m_EventHandlers.Clear();
            m_DefaultHandler = null;
        }

        private void HandleEvent(object sender, T e)
        {
            List<EventHandler<T>> handlers;
            int id = e.Id;
            bool noHandler = true;
            try
            {
                // A handler may subscribe or unsubscribe while it runs, so a copy is walked.
                if (m_EventHandlers.TryGetValue(id, out handlers) && handlers.Count > 0)
                {
                    noHandler = false;
                    foreach (var handler in handlers.ToArray())
                    {
                        handler(sender, e);
                    }
                }
                else if (m_DefaultHandler != null)
                {
                    noHandler = false;
                    m_DefaultHandler(sender, e);
                }
            }
            finally
            {
                // Runs even when a handler throws, so the args are cleared and pooled either way.
                ReferencePool.Release(e);
            }

            // Checked after the release, so the message uses only the saved id: id 100 gives
            // "Event '100' not allow no handler."
            if (noHandler && (m_EventPoolMode & EventPoolMode.AllowNoHandler) == 0)
            {
                throw new GameException(string.Format("Event '{0}' not allow no handler.", id));
            }
        }
    }
}
