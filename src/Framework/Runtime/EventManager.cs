/*
 * Game module that routes events through one EventPool keyed by integer ids. Any object can serve
 * as an event id: every method that takes one uses its GetHashCode value, so two ids with equal
 * hash codes share subscribers. The Fire overloads pack up to three values into pooled EventData
 * objects and queue them in the pool, which Update drains each frame, while FireNow dispatches at
 * once. The pool is created to allow events with no handler and several handlers per id.
 */
using System;

namespace Framework.Runtime
{
    /// <summary>
    /// 事件管理器。
    /// </summary>
    public sealed class EventManager : GameModule

    {
        /// <summary>
        /// Owns every subscription and queued event; Update and Shutdown are passed through to it.
        /// </summary>
        private readonly EventPool<GameEventArgs> m_EventPool;

        /// <summary>
        /// 初始化事件管理器的新实例。
        /// </summary>
        public EventManager()
        {
            // AllowNoHandler lets an id fire with nothing subscribed, and AllowMultiHandler lets
            // several handlers share one id.
            m_EventPool = new EventPool<GameEventArgs>(EventPoolMode.AllowNoHandler | EventPoolMode.AllowMultiHandler);
        }
        /// <summary>
        /// 获取事件处理函数的数量。
        /// </summary>
        public int EventHandlerCount
        {
            get
            {
                return m_EventPool.EventHandlerCount;
            }
        }

        /// <summary>
        /// 获取当前事件数量。
        /// </summary>
        public int EventCount
        {
            get
            {
                return m_EventPool.EventCount;
            }
        }

        /// <summary>
        /// 获取游戏框架模块优先级。
        /// </summary>
        /// <remarks>优先级较高的模块会优先轮询，并且关闭操作会后进行。</remarks>
        public override int Priority
        {
            get
            {
                return 100;
            }
        }

        /// <summary>
        /// 游戏框架模块轮询。
        /// </summary>
        /// <param name="elapseSeconds">逻辑流逝时间，以秒为单位。</param>
        /// <param name="realElapseSeconds">真实流逝时间，以秒为单位。</param>
        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            base.Update(elapseSeconds, realElapseSeconds);
            // Events queued by Fire reach their handlers during this call.
            m_EventPool.Update(elapseSeconds, realElapseSeconds);
        }

        /// <summary>
        /// 关闭并清理游戏框架模块。
        /// </summary>
        public override void Shutdown()
        {
            base.Shutdown();

            m_EventPool.Shutdown();
        }

        /// <summary>
        /// 获取事件处理函数的数量。
        /// </summary>
        /// <param name="eventId">事件标识。</param>
        public int Count(object eventId)
        {
            // eventId must not be null, because GetHashCode is called on it here and in every
            // other method that takes an id.
            return m_EventPool.Count(eventId.GetHashCode());
        }

        /// <summary>
        /// 检查是否存在事件处理函数。
        /// </summary>
        /// <param name="eventId">事件标识。</param>
        /// <param name="handler">要检查的事件处理函数。</param>
        public bool Check(object eventId, EventHandler<GameEventArgs> handler)
        {
            // Same hashing as Subscribe, so the same id object finds the same handlers.
            return m_EventPool.Check(eventId.GetHashCode(), handler);
        }

        /// <summary>
        /// 订阅事件处理函数。
        /// </summary>
        /// <param name="eventId">事件标识。</param>
        /// <param name="handler">要订阅的事件处理函数。</param>
        public void Subscribe(object eventId, EventHandler<GameEventArgs> handler)
        {
            // Strings hash by content, so two equal strings name the same event; an object that
            // does not override GetHashCode hashes by identity.
            m_EventPool.Subscribe(eventId.GetHashCode(), handler);
        }

        /// <summary>
        /// 取消订阅事件处理函数。
        /// </summary>
        /// <param name="eventId">事件标识。</param>
        /// <param name="handler">要取消订阅的事件处理函数。</param>
        public void Unsubscribe(object eventId, EventHandler<GameEventArgs> handler)
        {
            m_EventPool.Unsubscribe(eventId.GetHashCode(), handler);
        }

        /// <summary>
        /// 设置默认事件处理函数。
        /// </summary>
        /// <param name="handler">要设置的默认事件处理函数。</param>
        public void SetDefaultHandler(EventHandler<GameEventArgs> handler)
        {
            m_EventPool.SetDefaultHandler(handler);
        }
        
        /// <summary>
        /// 抛出事件，这个操作是线程安全的，即使不在主线程中抛出，也可保证在主线程中回调事件处理函数。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="eventId">事件 ID。</param>
        public void Fire(object sender, object eventId)
        {
            // Taken from ReferencePool instead of created with new, so repeated fires reuse pooled
            // objects; this method keeps no reference after handing it on.
            EventData eventData = ReferencePool.Acquire<EventData>();
            eventData.Init(eventId.GetHashCode());
            Fire(sender, eventData);
        }

        /// <summary>
        /// T comes from the data argument: firing with 5 gives EventData&lt;int&gt;, so a handler
        /// that casts the args with as to EventData&lt;long&gt; gets null.
        /// </summary>
        public void Fire<T>(object sender, object eventId, T data)
        {
            EventData<T> eventData = ReferencePool.Acquire<EventData<T>>();
            eventData.Init(eventId.GetHashCode(), data);
            Fire(sender, eventData);
        }
        
        /// <summary>
        /// data1 lands in DataT and data2 in DataK.
        /// </summary>
        public void Fire<T,K>(object sender, object eventId, T data1, K data2)
        {
            EventData<T,K> eventData = ReferencePool.Acquire<EventData<T,K>>();
            eventData.Init(eventId.GetHashCode(), data1, data2);
            Fire(sender, eventData);
        }
        
        /// <summary>
        /// No FireNow overload takes three values; for immediate dispatch of three values, build an
        /// EventData&lt;T,K,M&gt; and pass it to FireNow(object, GameEventArgs).
        /// </summary>
        public void Fire<T,K,M>(object sender, object eventId, T data1, K data2, M data3)
        {
            EventData<T,K,M> eventData = ReferencePool.Acquire<EventData<T,K,M>>();
            eventData.Init(eventId.GetHashCode(), data1, data2,data3);
            Fire(sender, eventData);
        }

        /// <summary>
        /// 抛出事件立即模式，这个操作不是线程安全的，事件会立刻分发。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="eventId">事件 ID。</param>
        public void FireNow(object sender, object eventId)
        {
            // Same packing as Fire, but the handlers run before this method returns, on the
            // calling thread.
            EventData eventData = ReferencePool.Acquire<EventData>();
            eventData.Init(eventId.GetHashCode());
            FireNow(sender, eventData);
        }
        
        public void FireNow<T>(object sender, object eventId, T data)
        {
            EventData<T> eventData = ReferencePool.Acquire<EventData<T>>();
            eventData.Init(eventId.GetHashCode(), data);
            FireNow(sender, eventData);
        }
        
        public void FireNow<T,K>(object sender, object eventId, T dataT,K dataK)
        {
            EventData<T,K> eventData = ReferencePool.Acquire<EventData<T,K>>();
            eventData.Init(eventId.GetHashCode(), dataT,dataK);
            FireNow(sender, eventData);
        }
        
        /// <summary>
        /// 抛出事件，这个操作是线程安全的，即使不在主线程中抛出，也可保证在主线程中回调事件处理函数。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        public void Fire(object sender, GameEventArgs e)
        {
            // e is passed as is, with no hashing; the overloads above store eventId.GetHashCode()
            // as Id, so a hand-built event should use the same value to reach handlers that
            // subscribed with an id object.
            m_EventPool.Fire(sender, e);
        }

        /// <summary>
        /// 抛出事件立即模式，这个操作不是线程安全的，事件会立刻分发。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        public void FireNow(object sender, GameEventArgs e)
        {
            // Also takes e as is, so the same rule for e.Id holds as for Fire.
            m_EventPool.FireNow(sender, e);
        }
    }
}
