/*
 * Shows a two-step prestige dialog. On opening, it fills three texts from the prestige model and
 * shows the info panel. The OK button swaps that panel for a confirm panel. The left button closes
 * the window, backs up model data tagged as prestige and switches to the clear-game-data
 * procedure. Widgets are bound by index in InitWidget and dropped in DestroyWidget, and OnClick
 * routes each click by comparing the clicked object against the bound buttons.
 */
using Framework.Runtime.UI;
using GameMain.Runtime.Modules.Custom;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GameMain.Runtime.UI
{
    public class UIPrestigeWindow : UIWindow, IPointClick
    {
        /// <summary>
        /// Fetched once in OnInit and read on every OnOpen, so OnInit must run before the window
        /// first opens.
        /// </summary>
        private PrestigeModel prestigeModel;

        protected UnityEngine.UI.Text m_NumText { get; private set; }

        protected UnityEngine.UI.Text m_DesText { get; private set; }

        protected UnityEngine.UI.Text m_PreviewText { get; private set; }

        protected UnityEngine.UI.Text m_TitleText { get; private set; }

        protected UnityEngine.UI.Text m_ContentText { get; private set; }

        protected UnityEngine.UI.Text m_LeftText { get; private set; }

        protected UnityEngine.UI.Text m_RightText { get; private set; }

        protected UnityEngine.UI.Text m_OkText { get; private set; }

        protected UnityEngine.UI.Button m_MaskBtn { get; private set; }

        protected UnityEngine.UI.Button m_CloseBtn { get; private set; }

        protected UnityEngine.UI.Button m_LeftBtn { get; private set; }

        protected UnityEngine.UI.Button m_RightBtn { get; private set; }

        protected UnityEngine.UI.Button m_OkBtn { get; private set; }

        protected UnityEngine.GameObject m_InfoObj { get; private set; }

        protected UnityEngine.GameObject m_ConfirmObj { get; private set; }
        protected override void OnInit()
        {
            base.OnInit();

            prestigeModel = GameEntry.Model.GetModel<PrestigeModel>();
        }

        /// <summary>
        /// Reads the all-time prestige count, the stored total and the value earned this time, then
        /// writes them into the texts. For example, a value of 5 this time and a total of 20 put 6
        /// in the description text and 25 in the preview text.
        /// </summary>
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            int prestigeNum = prestigeModel.GetPrestigeCountEver();
            double preBasePrestigeTotal = prestigeModel.GetPrestigeValueTotal();
            double prePrestigeTime = prestigeModel.GetPrestigeValueThisTime();

            Utility.UGUIAPI.SetLanguage(m_NumText,407001,prestigeNum);
            Utility.UGUIAPI.SetLanguage(m_DesText,407002,prePrestigeTime + 1);
            double prestigeTotal = prePrestigeTime + preBasePrestigeTotal;
            Utility.UGUIAPI.SetLanguage(m_PreviewText,407003,prestigeTotal);

            // Resets to the first step on every open, so a window closed while showing the confirm
            // panel reopens on the info panel.
            Utility.UnityAPI.SetActive(m_OkBtn,true);
            Utility.UnityAPI.SetActive(m_InfoObj,true);
            Utility.UnityAPI.SetActive(m_ConfirmObj,false);
        }

        private void OnClickMaskBtn()
        {
            
        }

        private void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }

        /// <summary>
        /// Closes the window first, then requests a prestige backup before changing procedure, so
        /// the backup call comes before the clear-game-data procedure is entered.
        /// </summary>
        private void OnClickLeftBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);

            GameEntry.Model.Backup(EBackupType.Prestige);

            GameEntry.Procedure.Change(ProcedureDefine.ClearGameData);
        }

        private void OnClickRightBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }

        /// <summary>
        /// Moves to the second step by hiding the OK button and info panel and showing the confirm
        /// panel; OnOpen reverses these three switches.
        /// </summary>
        private void OnClickOkBtn()
        {
            Utility.UnityAPI.SetActive(m_OkBtn,false);
            Utility.UnityAPI.SetActive(m_InfoObj,false);
            Utility.UnityAPI.SetActive(m_ConfirmObj,true);
        }

        /// <summary>
        /// Binds widgets by position, so the order of the bridge's Texts, Buttons and ChildObjects
        /// arrays must match these indices; a shorter array throws here.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            this.m_NumText = baseBridge.Texts[0];
            this.m_DesText = baseBridge.Texts[1];
            this.m_PreviewText = baseBridge.Texts[2];
            this.m_TitleText = baseBridge.Texts[3];
            this.m_ContentText = baseBridge.Texts[4];
            this.m_LeftText = baseBridge.Texts[5];
            this.m_RightText = baseBridge.Texts[6];
            this.m_OkText = baseBridge.Texts[7];
            this.m_MaskBtn = baseBridge.Buttons[0];
            this.m_CloseBtn = baseBridge.Buttons[1];
            this.m_LeftBtn = baseBridge.Buttons[2];
            this.m_RightBtn = baseBridge.Buttons[3];
            this.m_OkBtn = baseBridge.Buttons[4];
            this.m_InfoObj = baseBridge.ChildObjects[0];
            this.m_ConfirmObj = baseBridge.ChildObjects[1];
        }

        /// <summary>
        /// Clears every widget reference after the base teardown; OnClick dereferences the buttons,
        /// so it must not run after this.
        /// </summary>
        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            this.m_NumText = null;
            this.m_DesText = null;
            this.m_PreviewText = null;
            this.m_TitleText = null;
            this.m_ContentText = null;
            this.m_LeftText = null;
            this.m_RightText = null;
            this.m_OkText = null;
            this.m_MaskBtn = null;
            this.m_CloseBtn = null;
            this.m_LeftBtn = null;
            this.m_RightBtn = null;
            this.m_OkBtn = null;
            this.m_InfoObj = null;
            this.m_ConfirmObj = null;
        }

        /// <summary>
        /// Compares the clicked GameObject with each button's GameObject in turn and runs at most
        /// one handler; a click on any other object does nothing.
        /// </summary>
        public void OnClick(GameObject button)
        {
            if (button == this.m_MaskBtn.gameObject)
            {
                OnClickMaskBtn();
                return;
            }
            if (button == this.m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }
            if (button == this.m_LeftBtn.gameObject)
            {
                OnClickLeftBtn();
                return;
            }
            if (button == this.m_RightBtn.gameObject)
            {
                OnClickRightBtn();
                return;
            }
            if (button == this.m_OkBtn.gameObject)
            {
                OnClickOkBtn();
                return;
            }
        }
    }
}
