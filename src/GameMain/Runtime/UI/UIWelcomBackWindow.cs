/*
 * Shows the offline-earnings window. It has three reward choices (free default, video and diamond
 * purchase), each with an amount from OffLineModel, plus the limits and the time spent away.
 * Choices are sent as UIEvent.ClickRewardOffLine with a RewardType; the default and diamond
 * choices close the window at once. The video choice waits for a PlayAdvertFinish event from
 * OffLineControl, which plays a coin-fly animation and closes the window. On open, a coroutine
 * greys and locks the video button for up to three seconds while it polls whether a rewarded ad is
 * ready.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Framework.Runtime;
using Framework.Runtime.UI;
using GameMain.Runtime.Modules.Control.Game;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
    // 由工具生成的代码，请勿手动修改。
    public class UIWelcomBackWindow : UIWindow, IPointClick
    {
        protected Text m_TimeMaxText { get; private set; }
        protected Text m_RateMaxText { get; private set; }
        protected Text m_ResultNumText { get; private set; }
        protected Text m_LeftText { get; private set; }
        protected Text m_RightText { get; private set; }
        protected Text m_CostText { get; private set; }
        protected Text m_LeftTimeText { get; private set; }
        protected Button m_CloseBtn { get; private set; }
        protected Button m_LeftBtn { get; private set; }
        protected Button m_RightBtn { get; private set; }
        protected Button m_MaskBtn { get; private set; }
        protected Button m_VideoBtn { get; private set; }
        protected Button m_OkBtn { get; private set; }
        protected override void InitWidget()
        {
            base.InitWidget();
            m_TimeMaxText = baseBridge.Texts[0];
            m_RateMaxText = baseBridge.Texts[1];
            m_ResultNumText = baseBridge.Texts[2];
            m_LeftText = baseBridge.Texts[3];
            m_RightText = baseBridge.Texts[4];
            m_CostText = baseBridge.Texts[5];
            m_LeftTimeText = baseBridge.Texts[6];
            m_CloseBtn = baseBridge.Buttons[0];
            m_LeftBtn = baseBridge.Buttons[1];
            m_RightBtn = baseBridge.Buttons[2];
            m_MaskBtn = baseBridge.Buttons[3];
            m_VideoBtn = baseBridge.Buttons[4];
            m_OkBtn = baseBridge.Buttons[5];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_TimeMaxText = null;
            m_RateMaxText = null;
            m_ResultNumText = null;
            m_LeftText = null;
            m_RightText = null;
            m_CostText = null;
            m_LeftTimeText = null;
            m_CloseBtn = null;
            m_LeftBtn = null;
            m_RightBtn = null;
            m_MaskBtn = null;
            m_VideoBtn = null;
            m_OkBtn = null;
        }

        public void OnClick(GameObject button)
        {
            if (button == m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }
            
            if (button == m_LeftBtn.gameObject)
            {
                OnClickLeftBtn();
                return;
            }
            
            if (button == m_RightBtn.gameObject)
            {
                OnClickRightBtn();
                return;
            }
            
            if (button == m_MaskBtn.gameObject)
            {
                OnClickMaskBtn();
                return;
            }
            
            if (button == m_VideoBtn.gameObject)
            {
                OnClickVideoBtn();
                return;
            }
            
            if (button == m_OkBtn.gameObject)
            {
                OnClickOkBtn();
                return;
            }
            
        }
        
        //@Start 由工具生成的代码，请勿手动修改。

        private AccountModel accountModel;
        private OffLineModel offLineModel;
        private GameModel gameModel;

        /// <summary>
        /// Diamond price of the purchased reward, read from the Define table on every open and
        /// compared with the account balance on purchase.
        /// </summary>
        private ulong cost_diamond;

        /// <summary>
        /// The three models are fetched once here and used by every later open and click handler.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            accountModel = GameEntry.Model.GetModel<AccountModel>();
            offLineModel = GameEntry.Model.GetModel<OffLineModel>();
            gameModel = GameEntry.Model.GetModel<GameModel>();
        }

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            // The table int is cast to ulong, so a negative value would wrap to a very large
            // price, for example −1 to 18446744073709551615.
            cost_diamond = (ulong)GameEntry.Table.Define.GetInt((int)DefineKEY.OffineDiamond);
            UGUIAPI.SetText(m_CostText, string.Empty + cost_diamond);

            // All three reward amounts come from the same coin production speed and differ only by
            // RewardType.
            Utility.UGUIAPI.SetText(m_RightText, GetFormatNum(offLineModel.GetRewardNum(gameModel.CoinProduceSpeed, OffLineModel.RewardType.Diamond)));
            Utility.UGUIAPI.SetText(m_LeftText, GetFormatNum(offLineModel.GetRewardNum(gameModel.CoinProduceSpeed, OffLineModel.RewardType.Video)));
            Utility.UGUIAPI.SetText(m_ResultNumText, GetFormatNum(offLineModel.GetRewardNum(gameModel.CoinProduceSpeed, OffLineModel.RewardType.Default)));

            UGUIAPI.SetText(m_RateMaxText, offLineModel.GetMax_OffLineRate().ToString() +"%");

            string format = Utility.Common.FormatTime(offLineModel.GetMax_OffLineTime());
            UGUIAPI.SetText(m_TimeMaxText, format);

            System.TimeSpan span = offLineModel.GetOffLineSpan();
            // Hours are totalled across days, so a span of 1 day 2 h 3 min 4 s is shown as 26, 3,
            // 4.
            Utility.UGUIAPI.SetLanguage(m_LeftTimeText, (int)LanguageKey.Common3, span.Hours + span.Days * 24, span.Minutes, span.Seconds);

            GameEntry.Coroutine.GetCoroutine(this).StartCoroutine(LoadRewardVideo());
        }

        /// <summary>
        /// If an ad is already ready it waits one frame and then continues. It greys and disables
        /// the video button and swaps its price child (index 0) for its loading child (index 1). It
        /// then polls once per second, at most three times, showing 3, 2, 1 in the loader's second
        /// child until an ad is ready. Finally it restores the button in every case.
        /// </summary>
        IEnumerator LoadRewardVideo()
        {
            GameEntry.Logger.Info("IsRewardReady__________11111111111 {0}", AD.IsRewardReady());
            if (AD.IsRewardReady())
            {
                yield return new WaitForEndOfFrame();
            }
            // 取灰色
            Image image = m_VideoBtn.transform.GetComponent<Image>();
            if (image != null)
            {
                image.color = Color.gray;
            }


            // 防点击
            Button button = m_VideoBtn.transform.GetComponent<Button>();
            if (button != null)
            {
                button.enabled = false;
            }
            // 隐藏价格
            GameObject price = m_VideoBtn.transform.GetChild(0).gameObject;
            if (price != null)
            {
                price.SetActive(false);
            }

            // 显示等待
            GameObject load = m_VideoBtn.transform.GetChild(1).gameObject;
            if (load != null)
            {
                load.SetActive(true);
            }
            Text loadText = null;
            if (load.transform.GetChild(1) != null &&
                load.transform.GetChild(1).GetComponent<Text>() != null)
            {
                loadText = load.transform.GetChild(1).GetComponent<Text>();
            }
            // 等待个3秒
            for (int i = 3; i > 0; i --)
            {
                GameEntry.Logger.Info("IsRewardReady__________2222222222222 {0}, i {1}", AD.IsRewardReady(), i);
                if (AD.IsRewardReady())
                {
                    break;
                }
                else
                {
                    if (loadText != null)
                    {
                        loadText.text = i.ToString();
                    }
                }
                yield return new WaitForSeconds(1);
            }
            // 还原
            if (image != null)
            {
                image.color = Color.white;
            }
            if (button != null)
            {
                button.enabled = true;
            }
            if (load != null)
            {
                load.SetActive(false);
            }
            if (price != null)
            {
                price.SetActive(true);
            }

            GameEntry.Logger.Info("IsRewardReady__________333333333333333 {0}", AD.IsRewardReady());
            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Ad completion is only handled while the window is enabled; OnDisable removes the handler
        /// again.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
            GameEntry.Event.Subscribe(EventID.PlayAdvertFinish, OnPlayAdFinish);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            GameEntry.Event.Unsubscribe(EventID.PlayAdvertFinish, OnPlayAdFinish);
        }

        /// <summary>
        /// Closing counts as taking the Default reward: the event fires before the window closes.
        /// </summary>
        private void OnClickCloseBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickRewardOffLine, OffLineModel.RewardType.Default);
            GameEntry.UI.CloseWindowInstance(this);
        }

        /// <summary>
        /// Only asks for the video reward and leaves the window open; it closes when OnPlayAdFinish
        /// receives the finish event.
        /// </summary>
        private void OnClickLeftBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickRewardOffLine, OffLineModel.RewardType.Video);
        }

        /// <summary>
        /// The window stays open with a warning when the price exceeds the balance: with a price of
        /// 50 and a balance of 30, nothing is fired. An equal balance is enough to buy.
        /// </summary>
        private void OnClickRightBtn()
        {
            var diamond = accountModel.GetCurrentDiamond();

            if (cost_diamond > diamond)
            {
                UIManagerExtend.WarnDiamondNotEnough(GameEntry.UI);
                return;
            }

            GameEntry.Event.Fire(this, UIEvent.ClickRewardOffLine, OffLineModel.RewardType.Diamond);
            GameEntry.UI.CloseWindowInstance(this);
        }

        private void OnClickMaskBtn()
        {
        }

        /// <summary>
        /// The video button takes the same path as the left button.
        /// </summary>
        private void OnClickVideoBtn()
        {
            OnClickLeftBtn();
        }

        /// <summary>
        /// Claims the Default reward and closes through OnClickCloseBtn, then starts the coin-fly
        /// animation from the OK button's position with the value 1000.
        /// </summary>
        private void OnClickOkBtn()
        {
            OnClickCloseBtn();
            var num = offLineModel.GetRewardNum(gameModel.CoinProduceSpeed, OffLineModel.RewardType.Default);
            GameEntry.Event.Fire(this, UIEvent.FlyCoinAnimation, 1000, m_OkBtn.transform.position);
        }

        private string GetFormatNum(ulong value)
        {
            return Utility.Common.FormatNumber(value);
        }

        /// <summary>
        /// Ignores payloads that are not EventData&lt;object, int&gt;, logging an error for them.
        /// It also ignores finish events whose sender object's exact type is not OffLineControl, so
        /// ads finished elsewhere do not close this window.
        /// </summary>
        private void OnPlayAdFinish(object sender, GameEventArgs eventArgs)
        {
            var data = eventArgs as EventData<object, int>;
            if (data == null)
            {
                GameEntry.Logger.Error("{0} 事件参数错误", EventID.PlayAdvertFinish);
                return;
            }

            if (data.DataT.GetType() != typeof(OffLineControl))
            {
                return;
            }

            var num = offLineModel.GetRewardNum(gameModel.CoinProduceSpeed, OffLineModel.RewardType.Video);
            GameEntry.Event.Fire(this, UIEvent.FlyCoinAnimation, 1000, m_VideoBtn.transform.position);

            GameEntry.UI.CloseWindowInstance(this);
        }
        //@End
    }
}
