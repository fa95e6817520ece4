/*
 * Loads the game scene and sets up the saved game: after the scene loads it makes sure
 * limited-time gifts exist, selects the account's current role, restores the models, enters the
 * gameplay controls and fires LoadHumanMesh. When the mesh-finished event arrives, it opens the
 * guide window and, once that window is open, fires LoadAssetFinish.
 */
using Framework.Runtime.Procedure;
using GameMain.Runtime.Modules.Control.Account;
using GameMain.Runtime.Modules.Control.Guide;
using GameMain.Runtime.Modules.Control.Skill;
using GameMain.Runtime.Modules.Control.Game;
using GameMain.Runtime.Modules.Control.SDK;
using GameMain.Runtime.Scene;
using UnityEngine;
using GameMain.Runtime.Modules.Control;

namespace GameMain.Runtime.Procedure.Login
{
    public class ProcedureLogin : ProcedureBase
    {
        public override int Id { get { return ProcedureDefine.Login; } }

        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            GameEntry.Event.Subscribe(EventID.LoadHumanMeshFinish, LoadHumanMeshFinish);
            GameEntry.Model.GetModel<RoleModel>().RegisterUnlock();
            GameEntry.Resource.LoadScene("Scene/Game.unity", 0, null, LoadSceneFinish);

        }

        protected override void OnExit()
        {
            base.OnExit();
            // Removed on exit, so a later LoadHumanMeshFinish does not reopen the guide window
            // after Login is left.
            GameEntry.Event.Unsubscribe(EventID.LoadHumanMeshFinish, LoadHumanMeshFinish);
        }


        private void LoadSceneFinish(object asset, object userData)
        {
            System.Collections.Generic.List<GiftData> list = GameEntry.Model.GetModel<GiftModel>().GetAll();
            // Gifts are only created when the gift model holds none, so an account that already
            // has them is not given a second set.
            if (list.Count<=0)
            {
                GameEntry.Control.GetControl<LimitGiftControl>().Create();
            }


            int id = GameEntry.Model.GetModel<AccountModel>().GetCurrentRoleId();

            RoleData roleData = GameEntry.Model.GetModel<RoleModel>().Get(id);
            if (null == roleData)
            {
                GameEntry.Logger.Error("当前角色信息为空 ... ");
                // With no role for the stored id it stops here: models are not restored, no
                // controls are entered and LoadHumanMesh is never fired, so the guide window never
                // opens.
                return;
            }
            GameEntry.Model.GetModel<GameModel>().SetCurrentRole(roleData);
            GameEntry.Model.Restore();

            // Entered after Restore, so each control starts with the restored model data in place.
            GameEntry.Control.GetControl<CoinProduceControl>().Enter();
            GameEntry.Control.GetControl<ItemControl>().Enter();
            GameEntry.Control.GetControl<ShopControl>().Enter();
            GameEntry.Control.GetControl<SpinControl>().Enter();
            GameEntry.Control.GetControl<OffLineControl>().Enter();
            GameEntry.Control.GetControl<SDKControl>().Enter();
            GameEntry.Control.GetControl<AdvertControl>().Enter();
            GameEntry.Control.GetControl<DayTaskControl>().Enter();
            GameEntry.Control.GetControl<LimitGiftOpenControl>().Enter();

            GameEntry.Event.Fire(this, EventID.LoadHumanMesh);
        }

        private void LoadHumanMeshFinish(object sender, Framework.Runtime.GameEventArgs eventArgs)
        {
            //加载引导界面
            GameEntry.UI.OpenWindow(UIInfo.UIGuideWindow, null, () =>
            {
                GameEntry.Event.Fire(this, UIEvent.LoadAssetFinish);
            });
        }
    }
}
