/*
 * Handles role events while the controller is active: adding levels, buying a role with coin or
 * diamond, and advancing a role's quality. OnEnter caches the role and account models and
 * subscribes the four handlers; OnExit removes them. Each handler first checks the event
 * argument's type and looks up the role. After a level gain, UpdateRoleQuality decides whether to
 * prompt for an advance. A purchase reads the price from the role's unlock items, checks the
 * balance, asks RoleCreateControl to build the role, and only then charges and switches the
 * current role.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Control.Part;
using GameMain.Runtime.Modules.Control.Refit;
using GameMain.Runtime.Modules.Control.Skill;
using Utility;

namespace GameMain.Runtime.Modules.Control
{
    /// <summary>
    /// 角色属性控制器
    /// </summary>
    public class RoleAttrControl : ControlBase
    {
        /// <summary>
        /// Model references are set in OnEnter, before any handler is subscribed.
        /// </summary>
        private RoleModel m_RoleModel;
        private PartsModel m_PartModel;
        private AccountModel m_AccountModel;


        public RoleAttrControl()
        {
        }

        /// <summary>
        /// 控制器进入
        /// </summary>
        protected override void OnEnter()
        {
            base.OnEnter();
            // The models are fetched before the subscriptions below, so a handler never runs with
            // these fields unset.
            m_RoleModel = GameEntry.Model.GetModel<RoleModel>();
            m_PartModel = GameEntry.Model.GetModel<PartsModel>();
            
            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
            GameEntry.Event.Subscribe(EventID.UpdateRoleLevel, AddLevel);
            GameEntry.Event.Subscribe(EventID.BuyRoleByCoin,BuyRoleByCoin);
            GameEntry.Event.Subscribe(EventID.BuyRoleByDiamond,BuyRoleByDiamond);
            GameEntry.Event.Subscribe(EventID.RoleAdvanced, RoleAdvancedEvent);
        }

        /// <summary>
        /// 控制器退出
        /// </summary>
        protected override void OnExit()
        {
            base.OnExit();
            // Every subscription made in OnEnter is removed here with the same handler, so no
            // event reaches this controller after exit.
            GameEntry.Event.Unsubscribe(EventID.UpdateRoleLevel, AddLevel);
            GameEntry.Event.Unsubscribe(EventID.BuyRoleByCoin,BuyRoleByCoin);
            GameEntry.Event.Unsubscribe(EventID.BuyRoleByDiamond,BuyRoleByDiamond);
            GameEntry.Event.Unsubscribe(EventID.RoleAdvanced,RoleAdvancedEvent);
        }

        /// <summary>
        /// 角色进阶
        /// </summary>
        /// <param name="roleData"></param>
        private void UpdateRoleQuality(RoleData roleData)
        {
            // A prompt appears only for a role below quality Two that has reached its max level.
            // For example, level 10 of max 10 at quality One shows the toast and opens the reward
            // window, while level 9 of 10 does nothing.
            if (roleData.QualityLevel == EQualityLevel.Two)
                return;
            if (roleData.CurrentLevel < roleData.MaxLevel)
                return;
            // 提示可以进阶
            GameEntry.UI.Toast(ELanguage.CanAdvancedMsg);
            GameEntry.UI.OpenWindow(UIInfo.UIRoleRewardWindow);
        }

        /// <summary>
        /// 增加角色统一等级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void AddLevel(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.UpdateRoleLevel);
                return;
            }

            // The event carries two ints: DataT is the role id and DataK is the number of levels
            // to add.
            var eventData = eventArgs as EventData<int, int>;
            if (eventData == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", EventID.UpdateRoleLevel);
                return;
            }

            var roleId = eventData.DataT;
            var level = eventData.DataK;
            var roleData = m_RoleModel.Get(roleId);
            if (roleData == null)
            {
                GameEntry.Logger.Error("无效的角色Id {0}", roleId);
                return;
            }

            roleData.AddLevel(level);

            // The advance check runs after the level is added, so the gain that reaches the max
            // triggers the prompt.
            UpdateRoleQuality(roleData);
        }

        /// <summary>
        /// 角色购买事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void BuyRoleByCoin(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.BuyRoleByCoin);
                return;
            }

            var eventData = eventArgs as EventData<int>;
            if (eventData == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", EventID.BuyRoleByCoin);
                return;
            }

            var roleData = m_RoleModel.Get(eventData.Data);
            if (roleData == null)
            {
                GameEntry.Logger.Error("角色Id {0} 无效", eventData.Data);
                return;
            }

            // The coin price is the count of the first unlock item with id 1. If there is no such
            // item, the price stays 0.
            ulong needCount = 0;
            foreach (var item in roleData.GetUnlockItems())
            {
                if (item.ItemId != 1)
                    continue;
                needCount = item.ItemCount;
                break;
            }

            // needCount is unsigned, so this catches only a zero or missing price.
            if (needCount <= 0)
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.CoinUnlockInvalid);
                return;
            }

            var curCount = m_AccountModel.GetCurrentCoin();
            if (curCount < needCount)
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.CoinNotEnough);
                return;
            }

            // The role is built before anything is charged, so a failed creation leaves the
            // balance untouched.
            var createOk = GameEntry.Control.GetControl<RoleCreateControl>().Create(roleData.Id);
            if (!createOk)
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.RoleCreateFailed);
                return;
            }
            
            m_AccountModel.AddCoinCost(needCount);

            // After charging, the bought role becomes the current role, and the UI is told to show
            // success and the unlock animation.
            m_AccountModel.RefreshCurrentRole(roleData);
            
            GameEntry.Event.Fire(this, UIEvent.RoleUnlockSuccess);
            GameEntry.Event.Fire(this, UIEvent.ShowRoleUnlockAnim);
        }

        /// <summary>
        /// 角色购买事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void BuyRoleByDiamond(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.BuyRoleByDiamond);
                return;
            }

            var eventData = eventArgs as EventData<int>;
            if (eventData == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", EventID.BuyRoleByDiamond);
                return;
            }

            var roleData = m_RoleModel.Get(eventData.Data);
            if (roleData == null)
            {
                GameEntry.Logger.Error("角色Id {0} 无效", eventData.Data);
                return;
            }

            // This follows the coin purchase but uses unlock item id 2 and the diamond balance.
            // The price is held as a double and converted to ulong when charged.
            double needCount = 0;
            foreach (var item in roleData.GetUnlockItems())
            {
                if (item.ItemId != 2)
                    continue;
                needCount = item.ItemCount;
                break;
            }

            if (needCount <= 0)
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.DiamondUnlockInvalid);
                return;
            }

 
            // A price of 30 against a balance of 29 stops here with DiamondNotEnough.
            var currentDiamond = m_AccountModel.GetCurrentDiamond();
            if (currentDiamond < needCount)
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.DiamondNotEnough);
                return;
            }

            var createOk = GameEntry.Control.GetControl<RoleCreateControl>().Create(roleData.Id);
            if (!createOk)
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.RoleCreateFailed);
                return;
            }
            
            m_AccountModel.AddDiamondCost((ulong)needCount);
            
            m_AccountModel.RefreshCurrentRole(roleData);
            
            GameEntry.Event.Fire(this, UIEvent.RoleUnlockSuccess);
            GameEntry.Event.Fire(this,UIEvent.ShowRoleUnlockAnim);

        }
        /// <summary>
        /// Handles an advance request for the role id carried by the event. The finish event fires
        /// with that id whether or not the quality changed, so a role already at Two receives it
        /// unaltered.
        /// </summary>
        private void RoleAdvancedEvent(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.RoleAdvanced);
                return;
            }

            var eventData = eventArgs as EventData<int>;
            if (eventData == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", EventID.RoleAdvanced);
                return;
            }

            // The advance moves a robot of quality One to Two: its systems and max level come from
            // its quality-Two parts, as RoleCreateControl works them out for quality One.
            var rd = m_RoleModel.Get(eventData.Data);
            if (rd.QualityLevel == EQualityLevel.One)
            {
                rd.SetSystemList(GameEntry.Model.GetModel<SystemModel>().GetSystemIdsByRoleId(rd.Id, EQualityLevel.Two));
                rd.UpdateQualityLevel(EQualityLevel.Two, GameEntry.Model.GetModel<PartsModel>().GetTotalLevel(rd.Id, EQualityLevel.Two));
            }
            // Listeners get the role id once the advance step is done.
            GameEntry.Event.Fire<int>(this, EventID.RoleAdvancedFinsih, rd.Id);
        }
    }
}
