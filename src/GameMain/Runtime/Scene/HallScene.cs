/*
 * On entering the hall scene it opens the main and floating box windows, starts the HallMain
 * procedure and plays the game background sound.
 */
using Framework.Runtime.Scene;
using GameMain.Runtime.Modules.Control.Game;
using GameMain.Runtime.Procedure.Hall;
using GameMain.Runtime.Procedure.Launch;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameMain.Runtime.Scene
{
    public class HallScene : SceneBase
    {
        public override int Id { get { return SceneDefine.Hall; } }
        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            GameEntry.UI.OpenWindow(UIInfo.UIMainWindow);
            GameEntry.UI.OpenWindow(UIInfo.UIBoxFloatWindow);
            // This starts ProcedureMain, which leads on to the offline and daily reward
            // procedures.
            GameEntry.Procedure.Change(ProcedureDefine.HallMain);
            GameEntry.Sound.PlaySound(SoundDefine.GameBG);
        }
    }
}
