/*
 * Wraps one FSM whose states are ProcedureBase instances, created by Initialize through
 * GameEntry.FSM with this manager as owner. Every query and transition throws GameException until
 * Initialize has run. Shutdown destroys the FSM and nulls it, after which the same exception
 * applies again. Procedures are addressed by integer id, which is passed straight to the FSM.
 */
namespace Framework.Runtime.Procedure {
    public sealed class ProcedureManager : GameModule {
        private IFsm<ProcedureManager> procedureFSM;

        public ProcedureManager() {
        }

        /// <summary>
        /// 当前所处的流程
        /// </summary>
        public ProcedureBase CurrentProcedure {
            get {
                if(procedureFSM == null) {
                    throw new GameException("You must initialize procedure first.");
                }

                // The as-cast yields null when the current state is not a ProcedureBase.
                return procedureFSM.CurrentState as ProcedureBase;
            }
        }

        /// <summary>
        /// 当前流程-持续时间
        /// </summary>
        public float CurrentProcedureTime {
            get {
                if(procedureFSM == null) {
                    throw new GameException("You must initialize procedure first.");
                }

                return procedureFSM.CurrentStateTime;
            }
        }

        public override void Shutdown() {
            base.Shutdown();
            // GameEntry.FSM is checked as well, so Shutdown does nothing harmful when the FSM
            // module is already gone.
            if (GameEntry.FSM != null && procedureFSM != null) {
                GameEntry.FSM.DestroyFsm(procedureFSM);
                procedureFSM = null;
            }
        }

        /// <summary>
        /// 初始化流程管理器
        /// </summary>
        public void Initialize(params ProcedureBase[] procedures) {
            procedureFSM = GameEntry.FSM.CreateFsm(this, procedures);
        }

        /// <summary>
        /// 开始指定的流程
        /// </summary>
        public void Start(int procedureId) {
            // The overloads without userData pass null to the FSM.
            Start(procedureId, null);
        }

        public void Start(int procedureId, object userData) {
            if (procedureFSM == null) {
                throw new GameException("You must initialize procedure first.");
            }
            procedureFSM.Start(procedureId, userData);
        }

        /// <summary>
        /// 改变流程
        /// </summary>
        public void Change(int procedureId) {
            Change(procedureId, null);
        }

        public void Change(int procedureId, object userData) {
            if (procedureFSM == null) {
                throw new GameException("You must initialize procedure first.");
            }
            procedureFSM.Change(procedureId, userData);
        }

        /// <summary>
        /// 是否存指定的流程
        /// </summary>
        public bool HasProcedure(int procedureId) {
            if (procedureFSM == null) {
                throw new GameException("You must initialize procedure first.");
            }

            return procedureFSM.HasState(procedureId);
        }

        /// <summary>
        /// 获取流程
        /// </summary>
        public ProcedureBase GetProcedure(int procedureId) {
            if (procedureFSM == null) {
                throw new GameException("You must initialize procedure first.");
            }

            // Returns null when the state with this id is not a ProcedureBase.
            return procedureFSM.GetState(procedureId) as ProcedureBase;
        }
    }
}
