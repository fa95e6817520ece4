/*
 * Lazily created singleton that sends game analytics events to the Umeng SDK. Init reads the app
 * key, current channel and debug flag from PlatformManager and turns reporting on only when both
 * key and channel are non-empty. Every report method returns at once while reporting is off, so
 * calls before Init or after a failed Init send nothing. Each report builds a string dictionary
 * that always holds the channel, adds fields of its own, and sends it under a fixed event name.
 */
using GameMain.Runtime;
using System.Collections.Generic;
using UnityEngine;


namespace GardeTix
{
    public class UMengManager
    {
        private static UMengManager _instance = null;
        /// <summary>
        /// Lock object for the double-checked creation in GetInstance.
        /// </summary>
        static object UMengManager_Lock = new object();

        private bool umengEnable = false;
        /// <summary>
        /// Text name of the platform channel; Init sets it, and every event carries it under the
        /// key channel.
        /// </summary>
        private string channelId = EPlatformChannel.NONE.ToString();

        /// <summary>
        /// The unlocked null test skips the lock once the instance exists; the second test inside
        /// the lock stops two threads that both saw null from creating two instances.
        /// </summary>
        public static UMengManager GetInstance()
        {
            if(_instance == null)
            {
                lock(UMengManager_Lock)
                {
                    if(_instance == null)
                    {
                        _instance = new UMengManager();
                    }
                }
            }
            return _instance;
        }

        public void Init()
        {
            string appId = PlatformManager.GetInstance().GetDefaultDataString(PlatformDefine.CUSTOM_UMENG_APPID, PlatformDefine.UMengAppID);
            channelId = PlatformManager.GetInstance().GetCurrentChannl().ToString();
            bool logEnable = PlatformManager.GetInstance().GetDebugModel();
            GameEntry.Logger.Info("UMeng 打点,appid:" + appId + ", channelId:" + channelId + ", logEnable:" + logEnable);
            // Reporting needs both values non-empty; otherwise umengEnable is set false and the
            // SDK is not started, so calling Init again with bad values also turns reporting off.
            if (!string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(channelId))
            {
                umengEnable = true;
                GameEntry.Logger.Info("友盟环境配置正确,启用打点!!!");
                Umeng.Analytics.StartWithAppKeyAndChannelId(appId, channelId);
                // SDK logging follows PlatformManager's debug flag.
                Umeng.Analytics.SetLogEnabled(logEnable);
            }
            else
            {
                umengEnable = false;
                GameEntry.Logger.Error("没有配置正确友盟参数，不启用友盟打点!!!");
            }
        }

        /// <summary>
        /// 用户注册或者登录 
        /// </summary>
        public void UMengLogin()
        {
            if (!umengEnable)
            {
                return;
            }
            // Sends only the channel field under PG_Login.
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            Umeng.Analytics.Event("PG_Login",dicInfo);
        }

        /// <summary>
        /// 支付请求
        /// </summary>
        public void UMengPay(string productID)
        {
            if (!umengEnable)
            {
                return;
            }
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            // The product id is sent as given; a null productID is added as a null value.
            dicInfo.Add("productID", productID);
            Umeng.Analytics.Event("PG_Pay", dicInfo);
        }

        /// <summary>
        /// 播放插屏广告
        /// </summary>
        public void UMengAdPlayInterstitial()
        {
            if (!umengEnable)
            {
                return;
            }
            // Unlike the other ad reports, no source field is added here.
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            Umeng.Analytics.Event("PG_ADPlayInterstitial", dicInfo);
        }

        /// <summary>
        /// 播放视频
        /// </summary>
        public void UMengAdPlay(object userData)
        {
            if (!umengEnable)
            {
                return;
            }
            // GetAdFrom ignores userData, so every ad report sends source unknown whatever is
            // passed.
            string source = GetAdFrom(userData);
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            dicInfo.Add("source", source);
            Umeng.Analytics.Event("PG_ADPlay", dicInfo);
        }

        /// <summary>
        /// 点击广告
        /// </summary>
        public void UMengAdClick(object userData)
        {
            if (!umengEnable)
            {
                return;
            }
            string source = GetAdFrom(userData);
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            dicInfo.Add("source", source);
            Umeng.Analytics.Event("PG_ADClick", dicInfo);
        }

        /// <summary>
        /// 取消点击广告
        /// </summary>
        public void UMengAdCancel(object userData)
        {
            if (!umengEnable)
            {
                return;
            }
            string source = GetAdFrom(userData);
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            dicInfo.Add("source", source);
            Umeng.Analytics.Event("PG_ADCancel", dicInfo);
        }

        /// <summary>
        /// 广告播放完成，发放奖励
        /// </summary>
        public void UMengAdReward(object userData)
        {
            if (!umengEnable)
            {
                return;
            }
            string source = GetAdFrom(userData);
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            dicInfo.Add("source", source);
            Umeng.Analytics.Event("PG_ADReward", dicInfo);
        }

        /// <summary>
        /// 广告请求失败
        /// </summary>
        public void UMengAdLoadFailed(object userData)
        {
            if (!umengEnable)
            {
                return;
            }
            string source = GetAdFrom(userData);
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            dicInfo.Add("source", source);
            Umeng.Analytics.Event("PG_ADLoadFailed", dicInfo);
        }

        /// <summary>
        /// 广告请求
        /// </summary>
        public void UMengAdFrom(object userData)
        {
            if (!umengEnable)
            {
                return;
            }
            string source = GetAdFrom(userData);
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            dicInfo.Add("source", source);
            // Same fields as the other ad reports, but sent under the event name ad_rv_start.
            Umeng.Analytics.Event("ad_rv_start", dicInfo);
        }

        /// <summary>
        /// 新老用户上报
        /// </summary>
        public void UMengNewUser(int isNew)
        {
            if (!umengEnable)
            {
                return;
            }
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            // The flag is sent as its decimal text under the key new, for example 2 becomes the
            // string 2.
            dicInfo.Add("new", isNew.ToString());
            Umeng.Analytics.Event("new_user", dicInfo);
        }

        /// <summary>
        /// 查询胜利关卡
        /// </summary>
        /// <param name="result"></param>
        public void UMengQueryFinishRole(string result)
        {
            if (!umengEnable)
            {
                return;
            }
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            // The query result string is sent as given under the key finish.
            dicInfo.Add("finish", result);
            Umeng.Analytics.Event("PG_QueryFinishRole", dicInfo);
        }

        /// <summary>
        /// 查询进行中的关卡
        /// </summary>
        /// <param name="result"></param>
        public void UMengQueryUnFinishRole(string result)
        {
            if (!umengEnable)
            {
                return;
            }
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            // The query result string is sent as given under the key unfinish.
            dicInfo.Add("unfinish", result);
            Umeng.Analytics.Event("PG_QueryUnFinishRole", dicInfo);
        }

        /// <summary>
        /// 查询玩家技能
        /// </summary>
        /// <param name="result"></param>
        public void UMengQueryAllSkill(string result)
        {
            if (!umengEnable)
            {
                return;
            }
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            // The query result string is sent as given under the key skill.
            dicInfo.Add("skill", result);
            Umeng.Analytics.Event("PG_QueryAllSkill", dicInfo);
        }

        /// <summary>
        /// 内购
        /// </summary>
        /// <param name="orderId"></param>
        public void UMengIapSuccess(float price ,string currency,string orderId)
        {
            if (!umengEnable)
            {
                return;
            }
            Dictionary<string, string> dicInfo = new Dictionary<string, string>();
            dicInfo.Add("channel", channelId);
            dicInfo.Add("orderId", orderId);
            dicInfo.Add("currency", currency);
            // float.ToString uses the current culture, so a price of 0.99 can be sent as 0,99 on a
            // locale that uses a comma decimal separator.
            dicInfo.Add("price", price.ToString());
            Umeng.Analytics.Event("PG_IapSuccess", dicInfo);
        }

        private string GetAdFrom(object userData)
        {
            // Returns unknown for any userData and logs the value on each call.
            string source = "unknown";
            GameEntry.Logger.Info("广告点击来源:" + source);
            return source;
        }

        private int GetAdFromSource(object userData)
        {
            // Returns 0 for any userData and logs the value on each call.
            int source = 0;
            GameEntry.Logger.Info("广告点击来源:" + source);
            return source;
        }
    }
}
