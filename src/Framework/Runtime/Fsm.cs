/*
 * Runs a finite state machine for one owner: states are registered once, keyed by their Id, and
 * the caller drives the machine. Start enters the first state, Change exits the current state and
 * enters another, and Update adds elapsed time and runs the current state's Execute step. Shutdown
 * exits the current state and destroys every state. While no state is current, Update does nothing
 * and Change throws, so Start has to come first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Runtime
{
    /// <summary>
    /// 有限状态机类。
    /// </summary>
    /// <typeparam name="T">有限状态机持有者类型。</typeparam>
    public sealed class Fsm<T> : FsmBase, IFsm<T> where T : class
    {
        private T m_Owner;
        private Dictionary<int, FsmState<T>> m_States;
        private FsmState<T> m_CurrentState;
        /// <summary>
        /// Seconds spent in the current state, summed from the logical elapsed time given to Update
        /// and reset to zero on every Start and Change.
        /// </summary>
        private float m_CurrentStateTime;
        private bool m_IsDestroyed;

        /// <summary>
        /// The state left by the most recent Change; Start does not set it, so it stays null until
        /// the first Change.
        /// </summary>
        private FsmState<T> m_LastState;

        /// <summary>
        /// 初始化有限状态机的新实例。
        /// </summary>
        /// <param name="name">有限状态机名称。</param>
        /// <param name="owner">有限状态机持有者。</param>
        /// <param name="states">有限状态机状态。</param>
        public Fsm(string name, T owner, params FsmState<T>[] states) : base(owner.GetType(), name)
        {
            if (owner == null)
            {
                throw new GameException("FSM owner is invalid.");
            }

            // At least one state is required; states are added in order, and a duplicate Id throws
            // from AddState.
            if (states == null || states.Length < 1)
            {
                throw new GameException("FSM states is invalid.");
            }

            m_Owner = owner;
            m_States = new Dictionary<int, FsmState<T>>();
            foreach (FsmState<T> state in states)
            {
                AddState(state);
            }

            // The machine is built stopped: no state is current until Start.
            m_CurrentStateTime = 0f;
            m_CurrentState = null;
            m_IsDestroyed = false;
        }

        /// <summary>
        /// 获取有限状态机状态数量。
        /// </summary>
        public override int FsmStateCount
        {
            get
            {
                return m_States.Count;
            }
        }

        /// <summary>
        /// 获取是否正在运行。
        /// </summary>
        public override bool IsRunning
        {
            get
            {
                // Shutdown clears the current state, so a shut-down machine reports false.
                return m_CurrentState != null;
            }
        }

        /// <summary>
        /// 获取是否被销毁。
        /// </summary>
        public override bool IsDestroyed
        {
            get
            {
                return m_IsDestroyed;
            }
        }

        /// <summary>
        /// 获取有限状态机当前状态。
        /// </summary>
        public FsmState<T> CurrentState
        {
            get
            {
                return m_CurrentState;
            }
        }

        public FsmState<T> LastState
        {
            get { return m_LastState; }
        }

        /// <summary>
        /// 获取有限状态机当前状态编号。
        /// </summary>
        public override int CurrentStateId
        {
            get
            {
                // Returns 0 when stopped, which cannot be told apart from a state whose Id is 0.
                return m_CurrentState != null ? m_CurrentState.Id : 0;
            }
        }

        /// <summary>
        /// 获取有限状态机当前状态持续时间。
        /// </summary>
        public override float CurrentStateTime
        {
            get
            {
                return m_CurrentStateTime;
            }
        }

        /// <summary>
        /// 获取有限状态机当前状态名称。
        /// </summary>
        public override string CurrentStateName
        {
            get
            {
                return m_CurrentState != null ? m_CurrentState.Name : string.Empty;
            }
        }

        /// <summary>
        /// 向有限状态机中增加状态。
        /// </summary>
        /// <param name="state">要增加的有限状态机状态。</param>
        public void AddState(FsmState<T> state)
        {
            if (state == null)
            {
                throw new GameException("FSM states is invalid.");
            }

            // A second state with an Id already registered throws instead of replacing the first.
            if (m_States.ContainsKey(state.Id))
            {
                throw new GameException(string.Format("FSM '{0}' state '{1}' is already exist.", Name, state.Id));
            }

            m_States.Add(state.Id, state);
            // Init runs after the state is stored, so OnInit can already find it through GetState;
            // it also gives the state its back reference and its type name as Name.
            state.Init(this);
        }

        /// <summary>
        /// 开始有限状态机。
        /// </summary>
        /// <param name="stateId">要开始的有限状态机状态编号。</param>
        public void Start(int stateId, object userData)
        {
            // Start works once per run; after it, other states are reached through Change.
            if (IsRunning)
            {
                throw new GameException("FSM is running, can not start again.");
            }

            FsmState<T> state = GetState(stateId);
            if (state == null)
            {
                throw new GameException(string.Format("FSM '{0}' can not start state '{1}' which is not exist.", Utility.TextAPI.GetFullName<T>(Name), stateId));
            }

            // The timer is reset before Enter, so OnEnter sees a time of zero.
            m_CurrentStateTime = 0f;
            m_CurrentState = state;
            m_CurrentState.Enter(userData);
        }

        /// <summary> 
        /// 切换有限状态机状态。 
        /// </summary> 
        /// <param name="stateId">要切换到的有限状态机状态编号。</param> 
        public void Change(int stateId, object userData)
        {
            if (m_CurrentState == null)
            {
                throw new GameException("FSM is not start.");
            }

            // Changing to the state already current throws, so Exit and Enter never run on the
            // same state in one call.
            if (m_CurrentState.Id == stateId)
            {
                throw new GameException(string.Format("FSM target state {0} equals current state.", stateId));
            }

            FsmState<T> state = GetState(stateId);
            if (state == null)
            {
                throw new GameException(string.Format("FSM '{0}' can not start state '{1}' which is not exist.", Utility.TextAPI.GetFullName<T>(Name), stateId));
            }
            // LastState is set before Exit, so the leaving state's OnExit already sees itself as
            // LastState while CurrentState still points at it; the new state is current, with the
            // timer at zero, before its OnEnter runs.
            m_LastState = m_CurrentState;
            m_CurrentState.Exit();
            m_CurrentState = state;
            m_CurrentStateTime = 0f;
            m_CurrentState.Enter(userData);
        }

        /// <summary>
        /// 是否存在有限状态机状态。
        /// </summary>
        /// <param name="stateId">有限状态机状态编号。</param>
        /// <returns>是否存在有限状态机状态。</returns>
        public bool HasState(int stateId)
        {
            return m_States.ContainsKey(stateId);
        }

        /// <summary>
        /// 获取有限状态机状态。
        /// </summary>
        /// <param name="stateId">有限状态机状态编号。</param>
        /// <returns>要获取的有限状态机状态。</returns>
        public FsmState<T> GetState(int stateId)
        {
            FsmState<T> state = null;
            if (m_States.TryGetValue(stateId, out state))
            {
                return state;
            }

            return null;
        }

        /// <summary>
        /// 获取有限状态机的所有状态。
        /// </summary>
        /// <returns>有限状态机的所有状态。</returns>
        public FsmState<T>[] GetAllStates()
        {
            // Order follows the dictionary's enumeration, not necessarily the order in which
            // states were added.
            int index = 0;
            FsmState<T>[] results = new FsmState<T>[m_States.Count];
            foreach (KeyValuePair<int, FsmState<T>> state in m_States)
            {
                results[index++] = state.Value;
            }

            return results;
        }

        /// <summary>
        /// 获取有限状态机的所有状态。
        /// </summary>
        /// <param name="results">有限状态机的所有状态。</param>
        public void GetAllStates(List<FsmState<T>> results)
        {
            if (results == null)
            {
                throw new GameException("Results is invalid.");
            }

            // Cleared first, so a reused list holds only this machine's states.
            results.Clear();
            foreach (KeyValuePair<int, FsmState<T>> state in m_States)
            {
                results.Add(state.Value);
            }
        }

        /// <summary>
        /// 有限状态机轮询。
        /// </summary>
        /// <param name="elapseSeconds">逻辑流逝时间，以秒为单位。</param>
        /// <param name="realElapseSeconds">真实流逝时间，以秒为单位。</param>
        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            if (m_CurrentState == null)
            {
                return;
            }

            // Time is summed from the logical elapse: with elapseSeconds of 0.016 over 60 frames,
            // CurrentStateTime reaches about 0.96 seconds. realElapseSeconds is only passed on to
            // the state.
            m_CurrentStateTime += elapseSeconds;
            m_CurrentState.Execute(elapseSeconds, realElapseSeconds);
        }

        /// <summary>
        /// 关闭并清理有限状态机。
        /// </summary>
        public override void Shutdown()
        {
            // Only the current state gets Exit; every registered state, current or not, then gets
            // Destory.
            if (m_CurrentState != null)
            {
                m_CurrentState.Exit();
                m_CurrentState = null;
                m_CurrentStateTime = 0f;
            }
            foreach (KeyValuePair<int, FsmState<T>> state in m_States)
            {
                state.Value.Destory();
            }

            // Once the states are cleared, GetState finds nothing, so a later Start throws.
            m_States.Clear();
            m_IsDestroyed = true;
        }
    }
}
