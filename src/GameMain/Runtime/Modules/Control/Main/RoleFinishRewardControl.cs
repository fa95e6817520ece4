/*
 * Handles the role reward button. A fully levelled role earns a diamond production bonus and
 * triggers its advancement. Any other role sends the player back to the main window with an error.
 */
using System;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;

namespace GameMain.Runtime.Modules.Control.Main
{
    public class RoleFinishRewardControl : ControlBase
    {
        protected override void OnEnter()
        {
            base.OnEnter();
            GameEntry.Event.Subscribe(UIEvent.ClickRoleRewardBtn, this.OnClickRoleFinishReward);
        }

        protected override void OnExit()
        {
            base.OnExit();
            GameEntry.Event.Unsubscribe(UIEvent.ClickRoleRewardBtn, this.OnClickRoleFinishReward);
        }

        private void OnClickRoleFinishReward(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.ClickRoleRewardBtn);
                return;
            }

            if (!(eventArgs is EventData<int> eventData))
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.ClickRoleRewardBtn);
                return;
            }
            
            RoleModel roleModel = GameEntry.Model.GetModel<RoleModel>();
            RoleData roleData = roleModel.Get(eventData.Data);
            if (roleData == null)
            {
                GameEntry.Logger.Error("{0} 角色数据为空", eventData.Data);
                return;
            }

            // A role below full level reopens the main window and reports RoleNotFullLevel without
            // granting anything.
            if (!roleData.IsFullLevel())
            {
                GameEntry.UI.OpenWindow(UIInfo.UIMainWindow);
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.RoleNotFullLevel);
                return;
            }
            
            // The bonus comes from Define entry 25 and is added to the account before RoleAdvanced
            // is fired with the role id.
            ulong rewardValue = GameEntry.Table.Define.GetUInt64(25);
            GameEntry.Model.GetModel<AccountModel>().AddDiamondProduce(rewardValue);
            
            GameEntry.Event.FireNow(this, EventID.RoleAdvanced, roleData.Id);
        }
    }
}
