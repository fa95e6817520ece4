/*
 * Entering the launch scene starts the procedure machine at Launch, the first step of the startup
 * chain.
 */
using Framework.Runtime.Scene;
using GameMain.Runtime.Procedure.Launch;

namespace GameMain.Runtime.Scene
{
    public class LaunchScene : SceneBase
    {
        public override int Id { get { return SceneDefine.Launch; } }
        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            GameEntry.Procedure.Start(ProcedureDefine.Launch);
        }
    }
}
