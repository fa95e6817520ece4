/*
 * Runs delayed and repeating callbacks against the millisecond server clock. Each AddTimer
 * overload takes a pooled timer, gives it an id and a due time of now plus the delay, and inserts
 * it into a linked list kept sorted by due time. Update walks the list from the front and fires
 * each due timer, then releases finished ones to the pool and re-inserts repeating ones at their
 * new due time. The walk stops at the first timer that is not yet due. Remove only marks a timer
 * closed, and the walk drops it when it reaches it.
 */
using System;
using System.Collections.Generic;

namespace Framework.Runtime.Timer
{
    public class NormalParamTimer : TimerBase
    {
        public uint DelayTime { get; private set; }
        public object UserData { get; private set; }
        public Action<object> Callback { get; private set; }

        /// <summary>
        /// Due time example: with the clock at 5000 ms and a delay of 1500, the timer is due at
        /// 6500. OnInit then resets the loop count and sets the status to working.
        /// </summary>
        public void Init(object sender, int id, uint delayTime, int loop, object userData, Action<object> callback)
        {
            DelayTime = delayTime;
            Callback = callback;
            UserData = userData;
            ValidTime = GameEntry.Time.TotalMilliseconds + DelayTime;
            OnInit(sender, id, loop);
        }

        protected override void OnExecute()
        {
            // The next due time is measured from when the callback runs, not from the previous due
            // time, so a late frame pushes later firings back.
            ValidTime = GameEntry.Time.TotalMilliseconds + DelayTime;
            if (null != Callback)
            {
                Callback(UserData);
            }
        }

        public override void Clear()
        {
            base.Clear();
            Callback = null;
            DelayTime = 0;
            ValidTime = 0;
            UserData = null;
        }
    }


    /// <summary>
    /// Works like NormalParamTimer, but its callback takes no argument.
    /// </summary>
    public class NormalTimerAction : TimerBase
    {
        public uint DelayTime { get; private set; }
        public Action Callback { get; private set; }

        public void Init(object sender, int id, uint delayTime, int loop, Action callback)
        {
            DelayTime = delayTime;
            Callback = callback;
            ValidTime = GameEntry.Time.TotalMilliseconds + DelayTime;
            OnInit(sender, id, loop);
        }

        protected override void OnExecute()
        {
            ValidTime = GameEntry.Time.TotalMilliseconds + DelayTime;
            if (null != Callback)
            {
                Callback();
            }
        }

        public override void Clear()
        {
            base.Clear();
            Callback = null;
            DelayTime = 0;
            ValidTime = 0;
        }
    }


    /// <summary>
    /// Base for pooled timers: it tracks the id, due time, loop counts and status, and leaves the
    /// work itself to OnExecute.
    /// </summary>
    public abstract class TimerBase : IReference
    {
        public int Id { get; private set; }
        public uint ValidTime { get; protected set; }
        public TimerStatus Status { get; private set; }
        /// <summary>
        /// A MaxLoop of 0 or less means repeat until removed; otherwise the timer finishes after
        /// that many firings.
        /// </summary>
        public int MaxLoop { get; private set; }
        public int CurLoop { get; private set; }
        public object Used { get; private set; }

        protected void OnInit(object user, int id, int maxloop)
        {
            Id = id;
            CurLoop = 0;
            MaxLoop = maxloop;
            Status = TimerStatus.Work;
            Used = user;
        }

        /// <summary>
        /// Returns false only for a working timer that is not yet due, which tells Update to stop
        /// its walk. A closed timer returns true without firing, so it can be released.
        /// </summary>
        public bool Excute()
        {
            if (IsClose())
            {
                return true;
            }

            if (!IsValid())
            {
                return false;
            }

            OnExecute();
            CurLoop++;
            return true;
        }

        public bool IsFinish()
        {
            if (IsClose())
            {
                return true;
            }

            // Example: MaxLoop 1 finishes after the first firing, when CurLoop reaches 1; MaxLoop
            // 3 finishes after the third.
            if (MaxLoop <= 0)
            {
                return false;
            }

            if (CurLoop >= MaxLoop)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the base state before the object is reused; CurLoop is reset in OnInit instead.
        /// </summary>
        public virtual void Clear()
        {
            Id = 0;
            MaxLoop = 0;
            Used = null;
            Status = TimerStatus.Free;
        }

        public virtual void Close()
        {
            Status = TimerStatus.Close;
        }

        protected abstract void OnExecute();

        protected virtual bool IsValid()
        {
            return GameEntry.Time.TotalMilliseconds >= ValidTime;
        }

        protected virtual bool IsClose()
        {
            return Status == TimerStatus.Close;
        }
    }

    public class TimerManager : GameModule
    {
        /// <summary>
        /// Ids count up from one past int.MinValue. Clear starts them over, so an id from before a
        /// Clear can repeat.
        /// </summary>
        private int TIMEERID = int.MinValue;
        private LinkedList<TimerBase> timeLinkedList = new LinkedList<TimerBase>();

        public TimerManager()
        {
        }

        public override void Update(float deltaTime, float unscaledDeltaTime)
        {
            base.Update(deltaTime, unscaledDeltaTime);

            if (null == timeLinkedList || timeLinkedList.Count < 1)
            {
                return;
            }

            // The list is sorted by due time, so the first timer not yet due ends the walk; every
            // timer after it is due later.
            LinkedListNode<TimerBase> timerNode = timeLinkedList.First;
            while (null != timerNode)
            {
                if (!timerNode.Value.Excute())
                {
                    timerNode = timerNode.Next;
                    break;
                }

                // A finished timer is released only after Excute, so its last callback has already
                // run. The next node is saved before removal because removing unlinks the current
                // one.
                if (timerNode.Value.IsFinish())
                {
                    ReferencePool.Release(timerNode.Value);
                    LinkedListNode<TimerBase> nextNode = timerNode.Next;
                    timeLinkedList.Remove(timerNode);
                    timerNode = nextNode;
                }
                else
                {
                    // A repeating timer is taken out and put back at its new due time. That may
                    // place it further down the list, where this same walk can reach it again if
                    // it is already due.
                    TimerBase tempTimer = timerNode.Value;
                    LinkedListNode<TimerBase> nextNode = timerNode.Next;
                    timeLinkedList.Remove(timerNode);
                    AddTimer(tempTimer);
                    timerNode = nextNode;
                }
            }
        }

        /// <summary>
        /// 添加单次计时器
        /// </summary>
        /// <param name="delayTime"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public int AddTimer(object sender, uint delayTime, Action callback)
        {
            // A loop count of 1 makes these timers fire once and then be released.
            int id = GetTimerId();
            NormalTimerAction timeraction = ReferencePool.Acquire<NormalTimerAction>();
            timeraction.Init(sender, id, delayTime, 1, callback);
            AddTimer(timeraction);
            return id;
        }

        /// <summary>
        /// 添加循环计时器
        /// </summary>
        /// <param name="delayTime"></param>
        /// <param name="loop"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public int AddTimer(object sender, uint delayTime, int loop, Action callback)
        {
            int id = GetTimerId();
            NormalTimerAction timeraction = ReferencePool.Acquire<NormalTimerAction>();
            timeraction.Init(sender, id, delayTime, loop, callback);
            AddTimer(timeraction);

            return id;
        }

        /// <summary>
        /// 添加单次计时器
        /// </summary>
        /// <param name="delayTime"></param>
        /// <param name="userData"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public int AddTimer(object sender, uint delayTime, object userData, Action<object> callback)
        {
            int id = GetTimerId();
            NormalParamTimer timeraction = ReferencePool.Acquire<NormalParamTimer>();
            timeraction.Init(sender, id, delayTime, 1, userData, callback);
            AddTimer(timeraction);
            return id;
        }

        /// <summary>
        /// 添加循环计时器
        /// </summary>
        /// <param name="delayTime"></param>
        /// <param name="loop"></param>
        /// <param name="userData"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public int AddTimer(object sender, uint delayTime, int loop, object userData, Action<object> callback)
        {
            int id = GetTimerId();
            NormalParamTimer timeraction = ReferencePool.Acquire<NormalParamTimer>();
            timeraction.Init(sender, id, delayTime, loop, userData, callback);
            AddTimer(timeraction);

            return id;
        }

        /// <summary>
        /// 删除计时器
        /// </summary>
        /// <param name="timerId"></param>
        public void Remove(int timerId)
        {
            // Only marks the timer closed. It stays in the list, without firing again, until
            // Update reaches it and releases it. Unknown ids do nothing.
            for (LinkedListNode<TimerBase> timerNode = timeLinkedList.First; null != timerNode;
                timerNode = timerNode.Next)
            {
                if (timerNode.Value.Id == timerId)
                {
                    timerNode.Value.Close();
                    break;
                }
            }
        }

        /// <summary>
        /// 删除计时器
        /// </summary>
        public void Clear()
        {
            // Drops every pending timer at once, so none of them fires again, and restarts the
            // ids.
            timeLinkedList.Clear();
            TIMEERID = int.MinValue;
        }

        /// <summary>
        /// 添加计时器
        /// </summary>
        /// <param name="timer"></param>
        private void AddTimer(TimerBase timer)
        {
            LinkedListNode<TimerBase> currentNode = timeLinkedList.First;
            for (; currentNode != null; currentNode = currentNode.Next)
            {
                // Using strictly greater keeps insertion order among equal due times: a new timer
                // goes after those already due at the same moment.
                if (currentNode.Value.ValidTime > timer.ValidTime)
                {
                    break;
                }
            }

            // No later timer was found, so the new timer goes at the end; an empty list takes it
            // as its first node.
            if (null == currentNode)
            {
                if (timeLinkedList.Count > 0)
                {
                    timeLinkedList.AddLast(timer);
                }
                else
                {
                    timeLinkedList.AddFirst(timer);
                }
            }
            else
            {
                timeLinkedList.AddBefore(currentNode, timer);
            }
        }

        /// <summary>
        /// 获取计数器ID
        /// </summary>
        /// <returns></returns>
        private int GetTimerId()
        {
            TIMEERID++;
            return TIMEERID;
        }
    }
}
