/*
 * Shows the double-speed window: the remaining boost time as text plus five slider bars, and video
 * and diamond buttons that only fire UI events. OnInit reads the diamond cost and per-bar duration
 * from the Define table and registers the diamond button with the guide model. OnEnable enters
 * DoubleSpeedControl and subscribes to DoubleValidTime, and OnDisable undoes both.
 * OnRefreshDoubleTime redraws the bars and calls RefreshGuide, which decides whether a diamond
 * click is reported as free, so the cost sent depends on the last refresh.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using GameMain.Runtime.Modules.Control.Main;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIDoubleWindow : UIWindow, IPointClick
    {
        private AccountModel m_AccountModel;
        private GuideModel m_GuideModel;
        /// <summary>
        /// Holds the diamond price and the number of seconds one slider bar represents, both read
        /// once in OnInit.
        /// </summary>
        int costDiamond;
        int doubleSpeedTime;

        #region 声明周期回调

        /// <summary>
        /// Cost sent with the diamond click event. It starts at 0 and is only set by RefreshGuide,
        /// so it holds the value from the most recent refresh.
        /// </summary>
        int m_ClickCost = 0;

        protected override void OnInit()
        {
            base.OnInit();

            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
            m_GuideModel = GameEntry.Model.GetModel<GuideModel>();

            costDiamond = GameEntry.Table.Define.GetInt(13);
            doubleSpeedTime = GameEntry.Table.Define.GetInt(14);

            // 引导注册
            m_GuideModel.RegisterGuide(this, m_DiamondBtn.gameObject);
        }

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            // Description and price text are set here from the values read in OnInit. RefreshGuide
            // may replace the price text later.
            Utility.UGUIAPI.SetLanguage(m_DescText, 10025, doubleSpeedTime);
            Utility.UGUIAPI.SetLanguage(m_DiamondText, 14, costDiamond);

            // RunningCallback ignores event arguments and reuses the event handler, so timer ticks
            // and DoubleValidTime events redraw the window the same way.
            GameEntry.Timer.AddTimer(this, 10u, RunningCallback);

            void RunningCallback()
            {
                OnRefreshDoubleTime(null, null);
            }
        }

        public override void OnEnable()
        {
            base.OnEnable();

            // Entering the control is paired with Exit in OnDisable, alongside the event
            // subscription.
            GameEntry.Control.GetControl<DoubleSpeedControl>().Enter();

            GameEntry.Event.Subscribe(UIEvent.DoubleValidTime, OnRefreshDoubleTime);
        }

        public override void OnDisable()
        {
            base.OnDisable();

            GameEntry.Control.GetControl<DoubleSpeedControl>().Exit();

            GameEntry.Event.Unsubscribe(UIEvent.DoubleValidTime, OnRefreshDoubleTime);
        }

        #endregion

        #region 按钮方法
        /// <summary>
        /// 返回
        /// </summary>
        void OnClickBackBtn()
        {
            OnClickCloseBtn();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }

        /// <summary>
        /// 视频
        /// </summary>
        void OnClickVideoBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickDoubleSpeedVideo);
        }

        /// <summary>
        /// 钻石
        /// </summary>
        void OnClickDiamondBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickDoubleSpeedDiamond, m_ClickCost);
        }
        #endregion

        /// <summary>
        /// 刷新有效时间
        /// </summary>
        void OnRefreshDoubleTime(object sender, GameEventArgs eventArgs)
        {
            // Each bar shows one doubleSpeedTime-sized slice of the remaining seconds, filled in
            // order. With doubleSpeedTime 3600 and 5400 seconds left, bar 1 gets 1 (clamped from
            // 1.5) and bar 2 gets 1800/3600 = 0.5. Bars 3 to 5 get 0, because the remainder has
            // gone negative and Clamp01 floors it.
            int second = m_AccountModel.GetDoubleSpeedTime();

            Utility.UGUIAPI.SetText(m_TimeText, Utility.Common.FormatTime((uint)second));
            Utility.UGUIAPI.SetSlider(m_Bar1Slider, Mathf.Clamp01(second / (float)doubleSpeedTime));
            second -= doubleSpeedTime;

            Utility.UGUIAPI.SetSlider(m_Bar2Slider, Mathf.Clamp01(second / (float)doubleSpeedTime));
            second -= doubleSpeedTime;

            Utility.UGUIAPI.SetSlider(m_Bar3Slider, Mathf.Clamp01(second / (float)doubleSpeedTime));
            second -= doubleSpeedTime;

            Utility.UGUIAPI.SetSlider(m_Bar4Slider, Mathf.Clamp01(second / (float)doubleSpeedTime));
            second -= doubleSpeedTime;

            Utility.UGUIAPI.SetSlider(m_Bar5Slider, Mathf.Clamp01(second / (float)doubleSpeedTime));

            RefreshGuide();
        }

        void RefreshGuide()
        {
            // While the guide model reports this window as guiding, the diamond click is sent with
            // cost 0, the diamond icon is hidden and the price text switches to language entry
            // 406200. Otherwise the configured cost, icon and price text return.
            bool guide = m_GuideModel.IsGuiding(this);

            if (guide == false)
            {
                // 非免费
                m_ClickCost = costDiamond;
                Utility.UnityAPI.SetActive(m_DiamondImage, true);
                Utility.UGUIAPI.SetLanguage(m_DiamondText, 14, costDiamond);

            }
            else
            {
                m_ClickCost = 0;
                Utility.UnityAPI.SetActive(m_DiamondImage, false);
                Utility.UGUIAPI.SetLanguage(m_DiamondText, 406200);
            }
        }

        #region 生成代码

        protected Text m_DiamondText { get; private set; }
        protected Text m_TimeText { get; private set; }
        protected Text m_TitleText { get; private set; }
        protected Text m_DescText { get; private set; }
        protected Image m_VideoImage { get; private set; }
        protected Image m_DiamondImage { get; private set; }
        protected Button m_BackBtn { get; private set; }
        protected Button m_CloseBtn { get; private set; }
        protected Button m_VideoBtn { get; private set; }
        protected Button m_DiamondBtn { get; private set; }
        protected Slider m_Bar1Slider { get; private set; }
        protected Slider m_Bar2Slider { get; private set; }
        protected Slider m_Bar3Slider { get; private set; }
        protected Slider m_Bar4Slider { get; private set; }
        protected Slider m_Bar5Slider { get; private set; }
        protected GameObject m_BottomObj { get; private set; }

        /// <summary>
        /// Widget properties are bound by bridge index, so reordering the prefab's bridge lists
        /// changes which widget each property points to.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            m_DiamondText = baseBridge.Texts[0];
            m_TimeText = baseBridge.Texts[1];
            m_TitleText = baseBridge.Texts[2];
            m_DescText = baseBridge.Texts[3];
            m_VideoImage = baseBridge.Images[0];
            m_DiamondImage = baseBridge.Images[1];
            m_BackBtn = baseBridge.Buttons[0];
            m_CloseBtn = baseBridge.Buttons[1];
            m_VideoBtn = baseBridge.Buttons[2];
            m_DiamondBtn = baseBridge.Buttons[3];
            m_Bar1Slider = baseBridge.Sliders[0];
            m_Bar2Slider = baseBridge.Sliders[1];
            m_Bar3Slider = baseBridge.Sliders[2];
            m_Bar4Slider = baseBridge.Sliders[3];
            m_Bar5Slider = baseBridge.Sliders[4];
            m_BottomObj = baseBridge.ChildObjects[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_DiamondText = null;
            m_TimeText = null;
            m_TitleText = null;
            m_DescText = null;
            m_VideoImage = null;
            m_DiamondImage = null;
            m_BackBtn = null;
            m_CloseBtn = null;
            m_VideoBtn = null;
            m_DiamondBtn = null;
            m_Bar1Slider = null;
            m_Bar2Slider = null;
            m_Bar3Slider = null;
            m_Bar4Slider = null;
            m_Bar5Slider = null;
            m_BottomObj = null;
        }

        /// <summary>
        /// The first button whose object matches gets the click. Back reuses the Close handler.
        /// </summary>
        public void OnClick(GameObject button)
        {
            if (button == m_BackBtn.gameObject)
            {
                OnClickBackBtn();
                return;
            }

            if (button == m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }

            if (button == m_VideoBtn.gameObject)
            {
                OnClickVideoBtn();
                return;
            }

            if (button == m_DiamondBtn.gameObject)
            {
                OnClickDiamondBtn();
                return;
            }
        }

        #endregion
    }
}
