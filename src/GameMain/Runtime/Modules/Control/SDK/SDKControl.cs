/*
 * Runs in-app payments through the platform SDK when a Recharge event arrives. OnRecharge takes a
 * RechargeParam and builds channel-specific pay info with GetPayInfo. If the network is up, it
 * opens loading and calls SDKPay. The pay callback parses the JSON reply and acts only on a pay
 * message. On success it fires RechargeSuccess, consumes the Google product through
 * OnRechargeSuccess, and logs pay and revenue events. Without a network, a warning dialog is shown
 * and no payment is started.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Table;
using Newtonsoft.Json.Linq;
using GardeTix;
using System;
using Utility;

namespace GameMain.Runtime.Modules.Control.SDK
{
    /// <summary>
    /// SDK控制器
    /// </summary>
    public class SDKControl : ControlBase
    {
        public SDKControl()
        {
        }

        /// <summary>
        /// 控制器进入
        /// </summary>
        protected override void OnEnter()
        {
            base.OnEnter();

            GameEntry.Event.Subscribe(EventID.Recharge, OnRecharge);
        }

        /// <summary>
        /// 控制器退出
        /// </summary>
        protected override void OnExit()
        {
            base.OnExit();

            GameEntry.Event.Unsubscribe(EventID.Recharge, OnRecharge);
        }

        /// <summary>
        /// 充值完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRecharge(object sender, GameEventArgs e)
        {
            // Any other argument type is ignored without logging.
            var eData = e as EventData<RechargeParam>;
            if (eData == null)
            {
                return;
            }

            var rParam = eData.Data;

            // Pay info is built before the network check. Channels other than Google and the App
            // Store get null.
            var payInfo = this.GetPayInfo(rParam);
            if (PlatformManager.GetInstance().isNetworkAvailable())
            {
                GameEntry.Logger.Info("网络可用....");
                GameEntry.UI.OpenLoading();
                // The callback reads a JSON reply: msg_id selects the message kind, and an
                // errorCode of 0 means success.
                PlatformManager.GetInstance().SDKPay(payInfo, delegate (string ret)
                {
                    GameEntry.Logger.Info("PayCallback:" + ret);
                    var jsonObj = JsonUtils.ToObject<JObject>(ret);
                    var errorCode = jsonObj.GetInt("errorCode");
                    var platformMsg = EPlatformMsgID.eInfoMsgID_Unknown;
                    // Without msg_id, the message counts as Unknown and falls to the logging
                    // branch below.
                    var msgIdStr = jsonObj.GetString("msg_id");
                    if (!string.IsNullOrEmpty(msgIdStr))
                    {
                        GameEntry.Logger.Info("返回的消息包含 msg_id:{0}", msgIdStr);
                        platformMsg = (EPlatformMsgID)int.Parse(msgIdStr);
                    }
                    GameEntry.Logger.Info("最终的msgID:{0}", platformMsg);
                    // Only the pay message is acted on, and only this branch closes the loading
                    // opened above. Other messages are logged, and loading stays open.
                    if (platformMsg == EPlatformMsgID.eInfoMsgID_SDKPay)
                    {
                        bool flag = errorCode != 0;
                        if (flag)
                        {
                            GameEntry.Logger.Error("支付失败！！");
                        }
                        else
                        {
                            GameEntry.Logger.Info("支付成功！！");
                            // On success, the recharge is announced with the original sender and
                            // parameters, a Google purchase is consumed, and two analytics events
                            // are logged.
                            GameEntry.Event.Fire(this, EventID.RechargeSuccess, sender, rParam);
                            this.OnRechargeSuccess(jsonObj);
                            PlatformManager.GetInstance().LogEventPay(rParam.shopTable.Id.ToString());
                            string localPrice = jsonObj.GetString("localPrice");
                            string text = jsonObj.GetString("localCurrency");
                            GameEntry.Logger.Info("本地价格:" + localPrice + ", 本地货币类型:" + text);
                            // Revenue uses the reply's local price and currency when both are
                            // present and the price parses. Otherwise the shop row's Count is
                            // logged as USD. For example, "4.99" with "EUR" logs 4.99 EUR, while
                            // "abc" logs Count in USD.
                            if (!string.IsNullOrEmpty(localPrice) && !string.IsNullOrEmpty(text))
                            {
                                float price = (float)rParam.shopTable.Count;
                                if (float.TryParse(localPrice, out price))
                                {
                                    PlatformManager.GetInstance().LogEventIapSuccess(price, text, rParam.adjustOrderID);
                                }
                                else
                                {
                                    PlatformManager.GetInstance().LogEventIapSuccess((float)rParam.shopTable.Count, "USD", rParam.adjustOrderID);
                                }
                            }
                            else
                            {
                                PlatformManager.GetInstance().LogEventIapSuccess((float)rParam.shopTable.Count, "USD", rParam.adjustOrderID);
                            }
                        }
                        GameEntry.UI.CloseLoading();
                    }
                    else
                    {
                        GameEntry.Logger.Info("SDKPay callback msg_id:{0}", platformMsg);
                    }
                });
                return;
            }
            GameEntry.Logger.Info("网络不可用!!!");
            // With no network, a dialog with only an OK button is shown and SDKPay is never
            // called.
            GameEntry.UI.WarnWithOkOnlyWithoutClose(ELanguage.FriendlyTip, ELanguage.NoNetworkMsg, null);
        }

        /// <summary>
        /// 获取充值信息
        /// </summary>
        /// <param name="rParam"></param>
        /// <returns></returns>
        private SDKPayInfoBase GetPayInfo(RechargeParam rParam)
        {
            // Both channels use orderID as the order id. Google uses the shop row's Id as the
            // product, and the App Store uses IOSID.
            var channel = PlatformManager.GetInstance().GetCurrentChannl();
            switch (channel)
            {
                case EPlatformChannel.GOOGLE:
                    var googlePayInfo = new GooglePayInfo();
                    googlePayInfo.setCpOrderId(rParam.orderID.ToString());
                    googlePayInfo.setProductId(rParam.shopTable.Id.ToString());
                    return googlePayInfo;
                case EPlatformChannel.APPLESTORE:
                    var applePayInfo = new AppleStorePayInfo();
                    applePayInfo.setCpOrderId(rParam.orderID.ToString());
                    applePayInfo.setProductId(rParam.shopTable.IOSID);
                    return applePayInfo;
            }
            return null;
        }

        private void OnRechargeSuccess(JObject jsonData)
        {
            // Only on Google is the cpOrderId from the pay reply passed on to consume the product;
            // other channels do nothing here.
            var current = PlatformManager.GetInstance().GetCurrentChannl();
            if (current == EPlatformChannel.GOOGLE)
            {
                var cpOrderId = jsonData["cpOrderId"].ToString();
                PlatformManager.GetInstance().SDKConsumeProduct(cpOrderId);
            }
        }

        /// <summary>
        /// 充值参数
        /// </summary>
        public class RechargeParam
        {
            /// <summary>
            /// 充值商店信息
            /// </summary>
            public Tab_Shop shopTable;

            /// <summary>
            /// 充值参数
            /// </summary>
            public ulong orderID;
            /// <summary>
            /// purchase_order_id
            /// </summary>
            public string adjustOrderID;

            /// <summary>
            /// 附加数据的表格ID
            /// </summary>
            public int otherTableId;
        }
    }
}
