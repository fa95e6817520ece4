/*
 * Resets a running game on entry: clears the model and control managers, fires ResetGame at once
 * so subscribers such as ProcedureMain can drop per-game flags, then changes the scene to Login.
 */
using Framework.Runtime.Procedure;
using GameMain.Runtime.Modules.Control.Game;
using GameMain.Runtime.Procedure.Launch;
using GameMain.Runtime.Scene;

namespace GameMain.Runtime.Procedure.Hall
{
    public class ProcedureClearGameData : ProcedureBase
    {
        public override int Id { get { return ProcedureDefine.ClearGameData; } }
        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            GameEntry.Model.Clear();
            GameEntry.Control.Clear();
            GameEntry.Event.FireNow(this, UIEvent.ResetGame);
            GameEntry.Scene.Change(SceneDefine.Login);
        }
        protected override void OnExit()
        {
            base.OnExit();
        }
    }
}
