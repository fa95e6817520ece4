using UnityEngine;

namespace Framework.Runtime
{
    /// <summary>
    /// 有限状态机状态抽象类。
    /// </summary>
    /// <typeparam name="T">有限状态机持有者类型。</typeparam>
    public abstract class FsmState<T> where T : class
    {
        /// <summary>
        /// 获取状态值
        /// </summary>
        public abstract int Id { get; }

        /// <summary>
        /// 获取有限状态机状态名称。
        /// </summary>
        public string Name { get; private set; }
        
        /// <summary>
        /// 初始化有限状态机状态基类的新实例。
        /// </summary>
        protected FsmState()
        {
        }

        /// <summary>
        /// 获取有限状态机。
        /// </summary>
        protected Fsm<T> FSM { get; private set; }

        /// <summary>
        /// 有限状态机状态初始化时调用。
        /// </summary>
        /// <param name="fsm">有限状态机引用。</param>
        public void Init(Fsm<T> fsm)
        {
            // Called once by Fsm.AddState. FSM and Name are set before OnInit so the override can
            // use them.
            FSM = fsm;
            // The runtime class name, so two states of one class share a Name even when their Ids
            // differ.
            Name = GetType().Name;
            OnInit();
        }

        /// <summary>
        /// 有限状态机状态进入时调用。
        /// </summary>
        /// <param name="userData">用户自定义数据</param>
        public void Enter(object userData)
        {
            // Each public step forwards to a protected hook. The base hooks do nothing, so a
            // subclass overrides only what it needs.
            OnEnter(userData);
        }

        /// <summary>
        /// 有限状态机状态轮询时调用。
        /// </summary>
        /// <param name="elapseSeconds">逻辑流逝时间，以秒为单位。</param>
        /// <param name="realElapseSeconds">真实流逝时间，以秒为单位。</param>
        public void Execute(float elapseSeconds, float realElapseSeconds)
        {
            OnExecute(elapseSeconds, realElapseSeconds);
        }

        /// <summary>
        /// 有限状态机状态离开时调用。
        /// </summary>
        public void Exit()
        {
            OnExit();
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Destory()
        {
            OnDestory();
        }

        /// <summary>
        /// 有限状态机状态初始化时调用。
        /// </summary>
        protected virtual void OnInit()
        {
        }

        /// <summary>
        /// 有限状态机状态进入时调用。
        /// </summary>
        protected virtual void OnEnter(object userData)
        {
        }

        /// <summary>
        /// 有限状态机状态轮询时调用。
        /// </summary>
        /// <param name="elapseSeconds">逻辑流逝时间，以秒为单位。</param>
        /// <param name="realElapseSeconds">真实流逝时间，以秒为单位。</param>
        protected virtual void OnExecute(float elapseSeconds, float realElapseSeconds)
        {
        }

        /// <summary>
        /// 有限状态机状态离开时调用。
        /// </summary>
        protected virtual void OnExit()
        {
        }

        /// <summary>
        /// 销毁
        /// </summary>
        protected virtual void OnDestory()
        {
        }
    }
}
