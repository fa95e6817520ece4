/*
 * Shows the reward screen for the current role and reports the player's claim. OnOpen fills in the
 * texts, fires the show event, plays a sound and disables the button until a timer enables it
 * again. OnEnable and OnDisable enter and exit the reward control and manage the finish
 * subscription in matching pairs. A click fires the claim event only once per enable.
 */
using GameMain.Runtime.Modules.Control.Main;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using GameMain.Runtime;

namespace GameMain.Runtime.UI
{
    public partial class UIRoleRewardWindow
    {
        private int m_RoleFinishReward;
        private RoleData m_RoleData;
        /// <summary>
        /// Guards against repeated claim clicks; only OnDisable resets it.
        /// </summary>
        private bool m_ExecuteLogic;

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            m_RoleData = GameEntry.Model.GetModel<GameModel>().CurrentRole;
            // With no current role, the method returns before the texts are set, the show event
            // fires or the button is disabled.
            if (m_RoleData == null)
            {
                GameEntry.Logger.Error("当前角色信息为空");
                return;
            }
            m_RoleFinishReward = GameEntry.Table.Define.GetInt(25);

            Utility.UGUIAPI.SetRichLanguage(m_DescText, 10026, m_RoleData.GetRoleName());
            Utility.UGUIAPI.SetLanguage(m_MoneyText, ELanguage.Common, m_RoleFinishReward);
            Utility.UGUIAPI.SetLanguage(m_NameText, m_RoleData.GetRoleName());

            GameEntry.Event.FireNow(this, EventID.RoleAdvancedShow);

            SoundManagerExtend.PlaySound(GameEntry.Sound, SoundDefine.Compose);

            // The button starts disabled, and the timer callback turns it back on, so early taps
            // cannot claim.
            Utility.UGUIAPI.SetButtonEnabled(m_RewardBtn, false);
            GameEntry.Timer.AddTimer(this, 1000u, () =>
            {
                Utility.UGUIAPI.SetButtonEnabled(m_RewardBtn, true);
            });
            
        }
        protected override void OnClose()
        {
            base.OnClose();
            GameEntry.Event.Fire(this, EventID.RoleAdvancedShowFinish);
            
        }
        private void OnClickRewardBtn()
        {
            if (m_ExecuteLogic)
                return;
            m_ExecuteLogic = true;
            // Sends the role's Id with the click event; OnOpen returning early leaves m_RoleData
            // null here.
            GameEntry.Event.Fire(this, UIEvent.ClickRoleRewardBtn, m_RoleData.Id);
        }
        public override void OnEnable()
        {
            base.OnEnable();
            GameEntry.Control.GetControl<RoleFinishRewardControl>().Enter();

            // The subscription is paired with the Unsubscribe in OnDisable, so each enable adds
            // exactly one handler.
            GameEntry.Event.Subscribe(EventID.RoleAdvancedFinsih, OnRoleAdvancedFinish);

          
        }
        public override void OnDisable()
        {
            base.OnDisable();
            m_ExecuteLogic = false;
            GameEntry.Control.GetControl<RoleFinishRewardControl>().Exit();

            GameEntry.Event.Unsubscribe(EventID.RoleAdvancedFinsih, OnRoleAdvancedFinish);
        }
       
        private void OnRoleAdvancedFinish(object sender, Framework.Runtime.GameEventArgs eventArgs)
        {
            GameEntry.UI.OpenWindow(UIInfo.UIMainWindow);
        }


        
    }
}
