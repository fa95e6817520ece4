
/*
 * Base state for the procedure state machine owned by ProcedureManager. Each lifecycle override
 * only calls through to FsmState, and both capability flags default to false so subclasses opt in
 * by overriding them.
 */
namespace Framework.Runtime.Procedure {
    public abstract class ProcedureBase : FsmState<ProcedureManager> {
        protected ProcedureBase() {
        }

        public virtual bool CanUseUpdateableResources {
            get { return false; }
        }

        public virtual bool CanUseUI {
            get { return false; }
        }

        protected override void OnInit() {
            base.OnInit();
        }

        protected override void OnEnter(object userData) {
            base.OnEnter(userData);
        }

        protected override void OnExecute(float elapseSeconds, float realElapseSeconds) {
            base.OnExecute(elapseSeconds, realElapseSeconds);
        }

        protected override void OnExit() {
            base.OnExit();
        }

        protected override void OnDestory() {
            base.OnDestory();
        }
    }
}
