// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
        internal bool m_Done;
        internal CoroutineRunner.Wait m_Wait;
        internal int m_ResumeFrame;
        internal double m_Until;
        internal object m_On;
        internal List<Coroutine> m_Waiters;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>
    /// This stub offers only isDone; Unity's AsyncOperation also has progress, priority,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;

        public bool isDone
        {
            get { return m_IsDone; }
        }

        // Checked once a frame by the loop; true once the work is finished.
        internal virtual bool Poll()
        {
            return true;
        }

        internal void Complete()
        {
            if (m_IsDone)
            {
                return;
            }
            m_IsDone = true;
        }

        // Ops start by being queued on the loop.
        internal void Queue()
        {
            EngineLoop.QueueOperation(this);
        }
    }

    internal static class CoroutineRunner
    {
        internal enum Wait
        {
            Running,
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Coroutine,
            Operation
        }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static void Reset()
        {
            s_Running.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Stack.Add(routine);
            owner.m_Coroutines.Add(co);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co.m_Done)
            {
                return;
            }
            co.m_Done = true;
            co.m_Stack.Clear();
            co.m_Owner.m_Coroutines.Remove(co);
            // Whoever waited on it goes on next frame.
            if (co.m_Waiters != null)
            {
                foreach (Coroutine w in co.m_Waiters)
                {
                    if (!w.m_Done)
                    {
                        w.m_Wait = Wait.NextFrame;
                        w.m_ResumeFrame = Time.frameCount + 1;
                    }
                }
                co.m_Waiters = null;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
            List<Coroutine> waiters = co.m_Waiters;
            co.m_Waiters = null;
            if (waiters != null)
            {
                foreach (Coroutine w in waiters)
                {
                    if (!w.m_Done && w.m_Wait == Wait.Coroutine && ReferenceEquals(w.m_On, co))
                    {
                        Advance(w);
                    }
                }
            }
        }

        // Runs the coroutine until its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Owner.m_Destroyed)
                {
                    Stop(co);
                    return;
                }
                IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                co.m_Wait = Wait.Running;
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(co);
                    return;
                }
                if (co.m_Done)
                {
                    // Stopped from inside its own body.
                    return;
                }
                if (!more)
                {
                    co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                int next = Time.frameCount + 1;
                if (y == null)
                {
                    co.m_Wait = Wait.NextFrame;
                    co.m_ResumeFrame = next;
                }
                else if (y is WaitForSeconds)
                {
                    co.m_Wait = Wait.Seconds;
                    co.m_ResumeFrame = next;
                    co.m_Until = Time.timeAsDouble + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    // Unity resumes these after the frame has been rendered; this stub renders
                    // nothing, and EngineLoop runs the EndOfFrame phase right after LateUpdate.
                    co.m_Wait = Wait.EndOfFrame;
                }
                else if (y is WaitForFixedUpdate)
                {
                    co.m_Wait = Wait.FixedUpdate;
                }
                else if (y is Coroutine)
                {
                    Coroutine other = (Coroutine)y;
                    if (other.m_Done)
                    {
                        co.m_Wait = Wait.NextFrame;
                        co.m_ResumeFrame = next;
                    }
                    else
                    {
                        co.m_Wait = Wait.Coroutine;
                        co.m_On = other;
                        if (other.m_Waiters == null)
                        {
                            other.m_Waiters = new List<Coroutine>();
                        }
                        other.m_Waiters.Add(co);
                    }
                }
                else if (y is AsyncOperation)
                {
                    co.m_Wait = Wait.Operation;
                    co.m_On = y;
                    co.m_ResumeFrame = next;
                }
                else if (y is IEnumerator)
                {
                    // A nested routine runs in place; the outer one goes on when it ends.
                    co.m_Stack.Add((IEnumerator)y);
                    continue;
                }
                else
                {
                    co.m_Wait = Wait.NextFrame;
                    co.m_ResumeFrame = next;
                }
                return;
            }
        }

        static bool Ready(Coroutine co, Wait phase)
        {
            switch (co.m_Wait)
            {
                case Wait.NextFrame:
                    return phase == Wait.NextFrame && Time.frameCount >= co.m_ResumeFrame;
                case Wait.Seconds:
                    return phase == Wait.NextFrame && Time.frameCount >= co.m_ResumeFrame && Time.timeAsDouble >= co.m_Until - 1e-9;
                case Wait.Operation:
                    return phase == Wait.NextFrame && Time.frameCount >= co.m_ResumeFrame && ((AsyncOperation)co.m_On).isDone;
                case Wait.EndOfFrame:
                    return phase == Wait.EndOfFrame;
                case Wait.FixedUpdate:
                    return phase == Wait.FixedUpdate;
                default:
                    return false;
            }
        }

        // phase: NextFrame (after Update), FixedUpdate (after each fixed step) or EndOfFrame.
        internal static void RunPhase(Wait phase)
        {
            if (s_Running.Count == 0)
            {
                return;
            }
            Coroutine[] snapshot = s_Running.ToArray();
            foreach (Coroutine co in snapshot)
            {
                if (!co.m_Done && Ready(co, phase))
                {
                    Advance(co);
                }
            }
            s_Running.RemoveAll(c => c.m_Done);
        }
    }
}
