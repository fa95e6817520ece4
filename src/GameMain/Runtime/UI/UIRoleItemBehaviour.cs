/*
 * Shows one selectable role entry with its head icon, names, progress and lock state, and keeps
 * the state current with a repeating timer. ShowUI fills the static parts, runs RefreshStatus
 * once, then registers RefreshStatus with the timer service; HideUI removes that timer and clears
 * the data. RefreshStatus sorts the role into one lockType and calls SetUnlockActive or
 * SetLockActive to pick the visible buttons. The click handlers read that stored lockType to
 * decide whether to act.
 */
namespace GameMain.Runtime.UI
{
    using System;
    using Framework.Runtime.UI;
    using GameMain.Runtime;
    using GameMain.Runtime.Table;
    using GardeTix;
    using System.Collections.Generic;

    /// <summary>
    /// UIRoleItem 界面
    /// </summary>
    public class UIRoleItemBehaviour : UIBehaviour,UnityEngine.UI.IPointClick
    {
        protected UnityEngine.UI.Text m_NameText { get; private set; }
        protected UnityEngine.UI.Text m_NameSText { get; private set; }
        protected UnityEngine.UI.Text m_ProgressText { get; private set; }
        protected UnityEngine.UI.Text m_WaitText { get; private set; }
        protected UnityEngine.UI.Image m_ItemImage { get; private set; }
        protected UnityEngine.UI.Image m_RedDotImage { get; private set; }
        protected UnityEngine.UI.Button m_UseBtn { get; private set; }
        protected UnityEngine.UI.Button m_UnlockBtn { get; private set; }
        protected UnityEngine.UI.Slider m_BarSlider { get; private set; }
        protected UnityEngine.GameObject m_WorkObj { get; private set; }
        /// <summary>
        /// The head icon atlas is bound from the bridge like the widgets, so nothing is loaded or
        /// unloaded at runtime.
        /// </summary>
        protected UnityEngine.U2D.SpriteAtlas m_CarAtlas { get; private set; }
        /// <summary>
        /// 初始化自动绑定相关组件载体
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            
            m_NameText = baseBridge.Texts[0];
            m_NameSText = baseBridge.Texts[1];
            m_ProgressText = baseBridge.Texts[2];
            m_WaitText = baseBridge.Texts[3];
            m_ItemImage = baseBridge.Images[0];
            m_RedDotImage = baseBridge.Images[1];
            m_UseBtn = baseBridge.Buttons[0];
            m_UnlockBtn = baseBridge.Buttons[1];
            m_BarSlider = baseBridge.Sliders[0];
            m_WorkObj = baseBridge.ChildObjects[0];
            m_CarAtlas = baseBridge.SpriteAtlas[0];
        }

        /// <summary>
        /// 销毁绑定相关组件
        /// </summary>
        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            
            m_NameText = null;
            m_NameSText = null;
            m_ProgressText = null;
            m_WaitText = null;
            m_ItemImage = null;
            m_RedDotImage = null;
            m_UseBtn = null;
            m_UnlockBtn = null;
            m_BarSlider = null;
            m_WorkObj = null;
            m_CarAtlas = null;
        }

        private RoleData m_RoleData;
        /// <summary>
        /// 打开角色解锁界面
        /// </summary>
        /// <param name="roleData">角色数据</param>
        public void ShowUI(RoleData roleData)
        {
            m_RoleData = roleData;
            if (m_RoleData == null)
            {
                GameEntry.Logger.Error("无效的数据");
                Utility.UnityAPI.SetActive(baseWindow, false);
                return;
            }
            // Resets the timer sentinel and lock state so that values left from a previous role do
            // not carry over.
            timerId = Int32.MinValue;
            lockType = ELockType.None;
            Utility.UnityAPI.SetActive(baseWindow, true);
            // A missing head sprite hides the image through alpha 0 instead of leaving an earlier
            // sprite visible.
            headSprite = m_CarAtlas.GetSprite(m_RoleData.GetHeadImage());
            if (headSprite == null)
            {
                GameEntry.Logger.Error("{0} 精灵图片不存在 ", m_RoleData.GetHeadImage());
                Utility.UGUIAPI.SetAlpha(m_ItemImage, 0);
            }
            else
            {
                Utility.UGUIAPI.SetAlpha(m_ItemImage, 1);
                Utility.UGUIAPI.SetImage(m_ItemImage, headSprite, true);
            }
            Utility.UGUIAPI.SetLanguage(m_NameText, m_RoleData.GetRoleName());
            Utility.UGUIAPI.SetLanguage(m_NameSText, m_RoleData.GetRoleName2());
            float progress = m_RoleData.GetProgress();
            // Progress is shown as a truncated percentage, with one decimal below ten percent:
            // 0.0567 becomes 56/10 = 5.6, while 0.456 becomes 45.
            if(progress < 0.1f)
            {
                progress = (int)(progress * 1000) / 10.0f;
            }
            else
            {
                progress = (int)(progress * 100);
            }
            
            Utility.UGUIAPI.SetLanguage(m_ProgressText, 2, progress);
            Utility.UGUIAPI.SetSlider(m_BarSlider, m_RoleData.GetProgress());
            // The first RefreshStatus call draws the state at once; the timer then repeats it so
            // the entry tracks unlock conditions while it is open.
            RefreshStatus();
            timerId = GameEntry.Timer.AddTimer(this, 1000, 0, RefreshStatus);
        }

        /// <summary>
        /// 关闭角色解锁界面
        /// </summary>
        public void HideUI()
        {
            m_RoleData = null;
            headSprite = null;
            lockType = ELockType.None;
            // Int32.MinValue means no timer is registered, so Remove is called only for an id
            // returned by AddTimer.
            if(timerId != Int32.MinValue)
            {
                GameEntry.Timer.Remove(timerId);
            }
            timerId = int.MinValue;
            Utility.UnityAPI.SetActive(baseWindow, false);
        }
        private void OnClickUseBtn()
        {
            if (m_RoleData == null)
                return;
            // Clicks are ignored until RefreshStatus has set lockType, and for Expect or any value
            // after it in the enum.
            if (lockType == ELockType.None || lockType >= ELockType.Expect)
                return;
            //刷新当前角色
            GameEntry.Model.GetModel<AccountModel>().RefreshCurrentRole(m_RoleData);
            GameEntry.Event.Fire(this, UIEvent.RefreshRole);
        }
         private void OnClickUnlockBtn()
        {
            if (m_RoleData == null)
                return;
            if (lockType == ELockType.None || lockType >= ELockType.Expect)
                return;
            // A role with exactly one unlock item opens the first unlock window. Any other count,
            // including zero, opens the second.
            if (m_RoleData.GetUnlockItems().Count == 1)
            {
                GameEntry.UI.OpenWindow(UIInfo.UIRoleUnlockWindow, m_RoleData);
            }
            else
            {
                GameEntry.UI.OpenWindow(UIInfo.UIRoleUnlock2Window, m_RoleData);
            }
        }

        /// <summary>
        /// lockType is the state chosen by the last RefreshStatus call, and timerId uses
        /// Int32.MinValue as its no-timer value.
        /// </summary>
        private ELockType lockType = ELockType.None;
        private UnityEngine.Sprite headSprite = null;
        private int timerId = Int32.MinValue;
        /// <summary>
        /// The checks run in priority order: unlocked, then can-unlock (with a red dot), then
        /// NoUsed (with the wait text), and otherwise Expect. The red dot is cleared first so only
        /// the can-unlock case shows it.
        /// </summary>
        private void RefreshStatus()
        {
            Utility.UnityAPI.SetActive(m_RedDotImage, false);
            if(m_RoleData.LockType == ELockType.UnLock)
            {
                lockType = ELockType.UnLock;
                SetUnlockActive();
            }
            else if (m_RoleData.IsCanUnlock())
            {
                lockType = ELockType.Lock;
                SetLockActive();
                Utility.UnityAPI.SetActive(m_RedDotImage, true);
            }
            else if(m_RoleData.LockType == ELockType.NoUsed)
            {
                lockType = ELockType.NoUsed;
                SetLockActive();
                Utility.UnityAPI.SetActive(m_UnlockBtn, false);
                Utility.UnityAPI.SetActive(m_WaitText, true);
            }
            else
            {
                lockType = ELockType.Expect;
                SetLockActive();
                
            }
            
        }
        private void SetUnlockActive()
        {
            Utility.UnityAPI.SetActive(m_UnlockBtn, false);
            Utility.UnityAPI.SetActive(m_WaitText, false);
            // Only the role that is GameModel's current role shows the work marker; any other
            // unlocked role shows the use button.
            if (GameEntry.Model.GetModel<GameModel>().CurrentRole.Id == m_RoleData.Id)
            {
                Utility.UnityAPI.SetActive(m_WorkObj, true);
                Utility.UnityAPI.SetActive(m_UseBtn, false);
            }
            else
            {
                Utility.UnityAPI.SetActive(m_WorkObj, false);
                Utility.UnityAPI.SetActive(m_UseBtn, true);
            }
        }
        private void SetLockActive()
        {
            Utility.UnityAPI.SetActive(m_WorkObj, false);
            Utility.UnityAPI.SetActive(m_UseBtn, false);
            Utility.UnityAPI.SetActive(m_UnlockBtn, true);
            // For locked roles the percentage written in ShowUI is replaced with text id 10059,
            // and this happens again on each timer tick.
            Utility.UGUIAPI.SetLanguage(m_ProgressText, 10059);
            Utility.UnityAPI.SetActive(m_WaitText, false);
        }

        /// <summary>
        /// Matches the clicked object against each button's GameObject; anything else is ignored.
        /// </summary>
        public void OnClick(UnityEngine.GameObject button)
        {
            if (button == m_UseBtn.gameObject)
            {
                OnClickUseBtn();
                return;
            }
            if (button == m_UnlockBtn.gameObject)
            {
                OnClickUnlockBtn();
                return;
            }
        }
    }
}
