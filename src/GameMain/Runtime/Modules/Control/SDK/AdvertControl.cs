/*
 * Turns ad events into SDK ad calls and reports the results back as events. A rewarded-ad request
 * carries an int data id. The id and the requesting sender are wrapped in an AdvertParam and
 * passed to AD.PlayReward, with OnAdvertCallback as the callback. While the ad runs, the loading
 * UI is open and the "Music" sound is paused. The callback undoes both and, on a given reward,
 * fires PlayAdvertFinish with the original sender and id. Interstitial requests go straight to the
 * SDK, and no result is handled.
 */
using System;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GardeTix;
using UnityEngine;
using Utility;

namespace GameMain.Runtime.Modules.Control.SDK
{
    /// <summary>
    /// 广告播放控制
    /// </summary>
    public class AdvertControl : ControlBase
    {
        public AdvertControl()
        {
        }

        /// <summary>
        /// 控制器进入
        /// </summary>
        protected override void OnEnter()
        {
            base.OnEnter();

            // These two subscriptions match the unsubscriptions in OnExit.
            GameEntry.Event.Subscribe(EventID.PlayAdvertStart, OnPlayAdvertStart);
            GameEntry.Event.Subscribe(EventID.PlayInterstitialAd, OnPlayInterstitialAdStart);
        }

        /// <summary>
        /// 控制器退出
        /// </summary>
        protected override void OnExit()
        {
            base.OnExit();

            GameEntry.Event.Unsubscribe(EventID.PlayAdvertStart, OnPlayAdvertStart);
            GameEntry.Event.Unsubscribe(EventID.PlayInterstitialAd, OnPlayInterstitialAdStart);
        }

        /// <summary>
        /// 开始播放广播
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnPlayAdvertStart(object sender, GameEventArgs eventArgs)
        {
            GameEntry.Logger.Debug("开始插播广告...");

            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.PlayAdvertStart);
                return;
            }

            // The event's single int is a data id that travels through the ad and comes back in
            // the finish event.
            var eventData = eventArgs as EventData<int>;
            if (eventData == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", EventID.PlayAdvertStart);
                return;
            }
            var dataId = eventData.Data;
            // The AdvertParam keeps the requesting sender and data id, so the callback can report
            // them.
            var advertParam = new AdvertParam();
            advertParam.Init(sender, dataId);
            // Loading stays open and music stays paused until OnAdvertCallback runs.
            GameEntry.UI.OpenLoading();
            GameEntry.Sound.PauseSound("Music");
            AD.PlayReward(advertParam, OnAdvertCallback, "default");
        }

        /// <summary>
        /// 开始播放插屏广告
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnPlayInterstitialAdStart(object sender, GameEventArgs eventArgs)
        {
            GameEntry.Logger.Debug("开始插播Interstitial广告...");

            // This plays an interstitial with a fixed tag. The event arguments are not read, and
            // no result is handled.
            AD.PlayInterstitialAd("is");
        }

        

        /// <summary>
        /// 广告回调
        /// </summary>
        /// <param name="ret">广告播放结果</param>
        private void OnAdvertCallback(object userData, eADRewardResult ret)
        {
            // Music resumes and loading closes for every result.
            GameEntry.Sound.ResumeSound("Music");

            // Only a given reward fires PlayAdvertFinish, and it does so immediately with the
            // original sender and data id. A load failure shows the no-ad toast. Any other result
            // only ends the loading.
            if (ret == eADRewardResult.eADR_Given)
            {
                GameEntry.Logger.Debug("完成插播广告...");
                // If userData is not an AdvertParam, nothing is fired even though the reward was
                // given.
                var advertParam = userData as AdvertParam;

                if (advertParam != null)
                {
                    GameEntry.Logger.Info("advertParam.DataId : " + advertParam.DataId);
                    GameEntry.Event.FireNow<object, int>(this, EventID.PlayAdvertFinish, advertParam.Sender, advertParam.DataId);
                }
            }else if(ret == eADRewardResult.eADR_LoadFailure)
            {
                GameEntry.UI.Toast(ELanguage.NoAd);
            }
            GameEntry.UI.CloseLoading();
        }

        /// <summary>
        /// 广告播放参数
        /// </summary>
        public class AdvertParam
        {
            /// <summary>
            /// 发送者
            /// </summary>
            public object Sender { get; private set; }

            /// <summary>
            /// 数据Id
            /// </summary>
            public int DataId { get; private set; }

            public void Init(object sender, int dataId)
            {
                Sender = sender;
                DataId = dataId;
            }

            /// <summary>
            /// Clear resets both values, so the object can be used again through Init.
            /// </summary>
            public void Clear()
            {
                Sender = null;
                DataId = 0;
            }
        }
    }
}
