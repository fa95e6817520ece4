/*
 * Offline-reward step of the hall chain: on entry it fetches the offline control and runs its
 * Check when none is held yet or the held one has exited; each frame, once GetReward is false, it
 * moves on to EveryDayReward.
 */
using Framework.Runtime.Procedure;
using GameMain.Runtime.Modules.Control.Game;

namespace GameMain.Runtime.Procedure.Hall
{
    public class ProcedureOffLineReward : ProcedureBase
    {
        public override int Id { get { return ProcedureDefine.OffLineReward; } }


        private OffLineControl offLineControl = null;
        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            if (null == offLineControl || offLineControl.bExited)
            {
                offLineControl = GameEntry.Control.GetControl<OffLineControl>();
                offLineControl.Check();
            }

        }

        protected override void OnExecute(float elapseSeconds, float realElapseSeconds)
        {
            base.OnExecute(elapseSeconds, realElapseSeconds);
            if (!offLineControl.GetReward)
            {
                GameEntry.Procedure.Change(ProcedureDefine.EveryDayReward);
            }

        }
    }
}
