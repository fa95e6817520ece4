/*
 * On entry changes straight to InitTable, so the launch chain goes from Launch to table loading
 * with no work done here.
 */
using Framework.Runtime.Procedure;

namespace GameMain.Runtime.Procedure.Launch
{
    public class ProcedureCheckAppVersion : ProcedureBase
    {
        
        public override int Id { get { return ProcedureDefine.CheckAppVersion; } }
        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            GameEntry.Procedure.Change(ProcedureDefine.InitTable);
        }
    }
}
