/*
 * Connects the GOOGLE channel to the native platform manager held in m_platformMgr. Init wraps the
 * caller's callback so the reply also sets isInited. SDKQuerySkuDetails sends every shop table id
 * in one comma-separated request; its callback fills skuLists and then always starts a
 * purchase-history request, whose callback fills purchaseHistoryDict. Both dictionaries live as
 * long as the object and are only added to or overwritten, never cleared. Pay accepts only
 * GooglePayInfo, and consumption is sent without a reply handler.
 */
using System.Linq;
using System.Collections.Generic;
using GameMain.Runtime;
using GameMain.Runtime.Table;
using UnityEngine;

namespace GardeTix
{
    public class GoogleSDK : PlatformSDK
    {
        /// <summary>
        /// False until SDKInitCallback parses a reply with errorCode 0.
        /// </summary>
        protected bool isInited;
        /// <summary>
        /// Held so SDKInitCallback can forward the raw init reply to the original caller.
        /// </summary>
        protected PlatformCallbackWithString initCallback;
        protected PlatformCallbackWithString loginCallback;

        /// <summary>
        /// Product key to reply value from successful SKU queries; keys missing from a later reply
        /// keep their old values.
        /// </summary>
        public Dictionary<string, string> skuLists = new Dictionary<string, string>();

        //购买历史
        public Dictionary<string, string> purchaseHistoryDict = new Dictionary<string, string>();

        public GoogleSDK()
        {
            m_platformChannel = EPlatformChannel.GOOGLE;
        }

        /// <summary>
        /// Swaps in SDKInitCallback for the base init; that callback forwards the same string to
        /// callback and then records success in isInited.
        /// </summary>
        public override void SDKInit(PlatformCallbackWithString callback,SDKInitInfoBase initInfo)
        {
            initCallback = callback;
            base.SDKInit(SDKInitCallback, initInfo);
        }

        /// <summary>
        /// Answers locally without the native manager: errorCode 0, this channel and
        /// SystemInfo.deviceUniqueIdentifier as account. A null callback makes this do nothing.
        /// </summary>
        public override void SDKLogin(PlatformCallbackWithString callback, SDKLoginInfoBase loginInfo)
        {
            if (callback != null)
            {
                Dictionary<string, string> returnData = new Dictionary<string, string>();
                returnData.Add("errorCode", 0.ToString());
                returnData.Add("errorMessage", "success");
                returnData.Add("msg_channel", ((int)m_platformChannel).ToString());
                returnData.Add("account", SystemInfo.deviceUniqueIdentifier);
                callback(Utility.JsonUtils.ToJson(returnData));
            }
        }

        public override void SDKPay(PlatformCallbackWithString callback, SDKPayInfoBase payInfo)
        {
            // Exact type comparison, so even a subclass of GooglePayInfo is turned away through
            // ParamError.
            if (payInfo == null ||  payInfo.GetType() != typeof(GooglePayInfo))
            {
                GameEntry.Logger.Error("Google支付，参数构造错误！！！");
                ParamError(callback);
                return;
            }
            base.SDKPay(callback, payInfo);
        }

        public override void SDKQuerySkuDetails()
        {
            GameEntry.Logger.Info("Google 渠道需要请求商品参数");
            var list = GameEntry.Table.Shop.GetAll().ConvertAll(item=>item.Id);
            SDKQuerySkuDetails(list, QuerySkuCallback);
        }

        /// <summary>
        /// Runs the base behaviour, then shows a two-button warning built from ids 404019 and
        /// 404020 with an action that opens the URL stored in language entry 401018.
        /// </summary>
        public override void SDKComment()
        {
            base.SDKComment();
            UIManagerExtend.WarnWithOkAndCancel(GameEntry.UI, 404019, 404020, () =>
            {
                var appUrl = GameEntry.Table.Language.GetString(401018);
                Application.OpenURL(appUrl);
            });
        }
        private void SDKInitCallback(string result)
        {
            GameEntry.Logger.Info("InitCallback:" + result);
            if (initCallback != null)
            {
                initCallback(result);
            }
 
            // Parsing happens after forwarding, so the caller sees every reply; a reply without a
            // numeric errorCode throws here and leaves isInited unchanged.
            Newtonsoft.Json.Linq.JObject messageObject = Utility.JsonUtils.ToObject<Newtonsoft.Json.Linq.JObject>(result);
            int errorCode = int.Parse((messageObject["errorCode"]).ToString());
            if (errorCode != 0)
            {
                GameEntry.Logger.Error("SDK初始化失败！");
                isInited = false;
            }
            else
            {
                GameEntry.Logger.Info("SDK初始化成功！");
                isInited = true;
            }
        }


        /// <summary>
        /// Empty replies and replies without errorCode add nothing. With errorCode 0, every key
        /// except errorCode, errorMessage and msg_id is stored, e.g. {"errorCode":"0","101":"x"}
        /// sets skuLists["101"] to "x".
        /// </summary>
        private void QuerySkuCallback(string result)
        {
            GameEntry.Logger.Info("返回结果:{0}", result);

            if (!string.IsNullOrEmpty(result))
            {
                Dictionary<string, string> resultDict = Utility.JsonUtils.ToObject<Dictionary<string, string>>(result);

                if (resultDict.ContainsKey("errorCode"))
                {
                    var errorCode = int.Parse(resultDict["errorCode"]);
                    if (errorCode == 0)
                    {
                        //解析出商品参数，并保存到字典中
                        foreach (var key in resultDict.Keys)
                        {
                            if (string.IsNullOrEmpty(key) || key.Equals("errorCode") || key.Equals("errorMessage") || key.Equals("msg_id"))
                            {
                                continue;
                            }
                            if (!skuLists.ContainsKey(key))
                            {
                                skuLists.Add(key, (resultDict[key]).ToString());
                            }
                            else
                            {
                                skuLists[key] = (resultDict[key]).ToString();
                            }
                        }
                    }
                }

            }
            foreach (var item in skuLists)
            {
                GameEntry.Logger.Info("查询到的商品:{0}, 价格:{1}", item.Key, item.Value);
            }

            // Runs on every reply, failed or empty included, so a SKU query always leads to a
            // history query.
            SDKQueryPurchaseHistory(QueryPurchaseHistoryCallback);
        }

        /// <summary>
        /// Without a native manager the callback is passed to NoPlatfrmMgrError instead of being
        /// sent with a request.
        /// </summary>
        private void SDKQueryPurchaseHistory(PlatformCallbackWithString callback)
        {
            if (m_platformMgr != null)
            {
                GoogleQueryPurchaseHistoryInfo info = new GoogleQueryPurchaseHistoryInfo();
                CallbackStringMethod(m_platformMgr, info.ToJsonString(), callback);
            }
            else
            {
                NoPlatfrmMgrError(callback);
            }
        }

        /// <summary>
        /// Applies the same filtering and add-or-overwrite rules as QuerySkuCallback, writing to
        /// purchaseHistoryDict; no further request follows.
        /// </summary>
        private void QueryPurchaseHistoryCallback(string result)
        {
            GameEntry.Logger.Info("返回结果:{0}", result);

            if (!string.IsNullOrEmpty(result))
            {
                Dictionary<string, string> resultDict = Utility.JsonUtils.ToObject<Dictionary<string, string>>(result);

                if (resultDict.ContainsKey("errorCode"))
                {
                    var errorCode = int.Parse((resultDict["errorCode"]).ToString());
                    if (errorCode == 0)
                    {
                        //解析出购买历史，并保存到字典中
                        foreach (var key in resultDict.Keys)
                        {
                            if (string.IsNullOrEmpty(key) || key.Equals("errorCode") || key.Equals("errorMessage") || key.Equals("msg_id"))
                            {
                                continue;
                            }
                            if (!purchaseHistoryDict.ContainsKey(key))
                            {
                                purchaseHistoryDict.Add(key, (resultDict[key]).ToString());
                            }
                            else
                            {
                                purchaseHistoryDict[key] = (resultDict[key]).ToString();
                            }
                        }
                    }
                }

            }

            foreach (var item in purchaseHistoryDict)
            {
                GameEntry.Logger.Info("查询到的购买历史，购买时间:{0}, 商品ID:{1}", item.Key, item.Value);
            }
        }

        private void SDKQuerySkuDetails(List<int> productIds, PlatformCallbackWithString callback)
        {
            if (m_platformMgr != null)
            {
                // E.g. ids 3 and 7 become "3,7"; an empty shop table still sends an empty string.
                var pidList = string.Join(",", productIds.ConvertAll(x=>x.ToString()).ToArray());
                GoogleQuerySkuDetailsInfo info = new GoogleQuerySkuDetailsInfo();
                info.setProductIdList(pidList);
                CallbackStringMethod(m_platformMgr, info.ToJsonString(), callback);
            }
            else
            {
                NoPlatfrmMgrError(callback);
            }
        }

        /// <summary>
        /// Passes a null callback, so neither the manager's reply nor the missing-manager path has
        /// anyone to notify.
        /// </summary>
        public override void SDKConsumeProduct(string cpOrderId)
        {
            if (m_platformMgr != null)
            {
                GoogleConsumeProductInfo info = new GoogleConsumeProductInfo();
                info.setCpOrderId(cpOrderId);
                CallbackStringMethod(m_platformMgr, info.ToJsonString(), null);
            }
            else
            {
                NoPlatfrmMgrError(null);
            }

        }


    }
}
