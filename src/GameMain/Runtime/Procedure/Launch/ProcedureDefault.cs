/*
 * Last launch step, reached after LoadAsset finishes its UI preloads; on entry it only changes the
 * scene to Login.
 */
using Framework.Runtime.Procedure;
using GameMain.Runtime.Scene;

namespace GameMain.Runtime.Procedure.Launch
{
    public class ProcedureDefault : ProcedureBase
    {
        public override int Id { get { return ProcedureDefine.Default; } }
        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            GameEntry.Scene.Change(SceneDefine.Login);
        }
    }
}
