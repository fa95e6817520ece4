using System;

namespace Framework.Runtime
{
    /// <summary>
    /// The untyped face of an Fsm, so the FSM manager can tick and list machines of any owner.
    /// </summary>
    public abstract class FsmBase
    {
        protected FsmBase(Type ownerType, string name)
        {
            Name = name ?? string.Empty;
        }

        public string Name { get; private set; }

        public abstract int FsmStateCount { get; }

        public abstract bool IsRunning { get; }

        public abstract bool IsDestroyed { get; }

        public abstract int CurrentStateId { get; }

        public abstract float CurrentStateTime { get; }

        public abstract string CurrentStateName { get; }

        public abstract void Update(float elapseSeconds, float realElapseSeconds);

        public abstract void Shutdown();
    }
}
