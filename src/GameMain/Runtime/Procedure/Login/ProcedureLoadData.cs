/*
 * Registered under LoadModuleData, it does nothing beyond the base enter and exit calls and never
 * changes procedure itself.
 */
using Framework.Runtime.Procedure;

namespace GameMain.Runtime.Procedure.Login
{
    public class ProcedureLoadData : ProcedureBase
    {
        public override int Id { get { return ProcedureDefine.LoadModuleData; } }
        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);

        }


        protected override void OnExit()
        {
            base.OnExit();
        }
    }
}
