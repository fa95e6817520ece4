/*
 * Owns every state machine made through CreateFsm and ticks each live one on every Update.
 * DestroyFsm removes a machine and shuts it down. Shutdown shuts all of them down in reverse
 * creation order.
 */
using System.Collections.Generic;

namespace Framework.Runtime
{
    /// <summary>
    /// Holds every FSM and ticks each one per frame, so states run their OnExecute.
    /// </summary>
    public sealed class FsmManager : GameModule
    {
        private readonly List<FsmBase> m_Fsms = new List<FsmBase>();

        public int Count
        {
            get { return m_Fsms.Count; }
        }

        public IFsm<T> CreateFsm<T>(T owner, params FsmState<T>[] states) where T : class
        {
            // The machine is named after the owner's type, so two machines for one owner type
            // share a name, such as "SceneManager".
            Fsm<T> fsm = new Fsm<T>(typeof(T).Name, owner, states);
            m_Fsms.Add(fsm);
            return fsm;
        }

        public void DestroyFsm<T>(IFsm<T> fsm) where T : class
        {
            FsmBase fsmBase = fsm as FsmBase;
            // An unknown machine is ignored, and so is one already removed, so calling DestroyFsm
            // twice shuts the machine down once.
            if (fsmBase == null || !m_Fsms.Remove(fsmBase))
            {
                return;
            }

            fsmBase.Shutdown();
        }

        public FsmBase[] GetAllFsms()
        {
            return m_Fsms.ToArray();
        }

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            base.Update(elapseSeconds, realElapseSeconds);
            // A state may create or destroy machines while it runs, so a copy is walked.
            foreach (FsmBase fsm in m_Fsms.ToArray())
            {
                if (!fsm.IsDestroyed)
                {
                    fsm.Update(elapseSeconds, realElapseSeconds);
                }
            }
        }

        public override void Shutdown()
        {
            base.Shutdown();
            // The reverse order shuts the newest machine down first.
            for (int i = m_Fsms.Count - 1; i >= 0; i--)
            {
                m_Fsms[i].Shutdown();
            }

            m_Fsms.Clear();
        }
    }
}
