/*
 * Implements the App Store variant of PlatformSDK. Init and login answer their callbacks at once
 * with a success JSON instead of calling m_platformMgr, and login reports the device identifier as
 * the account. Two private handlers parse flat JSON result maps. The SKU handler maps shop table
 * rows to returned values in skuLists, keyed by shop Id, then starts the purchase-history query.
 * The history handler fills purchaseHistoryDict from a semicolon-separated product ID list. Both
 * dictionaries are updated in place rather than rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;
using GameMain.Runtime.Table;

namespace GardeTix
{
    /// <summary>
    /// The two handlers below fill the public fields: skuLists maps shop Id strings to SKU result
    /// values, and purchaseHistoryDict maps App Store product IDs to shop Id strings.
    /// </summary>
    public class AppleStoreSDK : PlatformSDK
    {
        //查询的SKU列表商品
        public Dictionary<string, string> skuLists = new Dictionary<string, string>();

        //购买历史的商品列表
        public Dictionary<string, string> purchaseHistoryDict = new Dictionary<string, string>();

        public AppleStoreSDK(){
            m_platformChannel = EPlatformChannel.APPLESTORE;
        }

        public override void SDKInit(PlatformCallbackWithString callback, SDKInitInfoBase initInfo)
        {
            if (callback != null)
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                // Reports success without contacting native code, so the caller's init flow goes
                // on even when no m_platformMgr is set.
                result.Add("errorCode", ((int) EPlatformErrorNo.eSuccess).ToString());
                result.Add("errorMessage", "success");
                result.Add("msg_channel", ((int) m_platformChannel).ToString());
                callback(JsonUtils.ToJson(result));
            }
        }

        public override void SDKLogin(PlatformCallbackWithString callback, SDKLoginInfoBase loginInfo)
        {
            if (callback != null)
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                result.Add("errorCode", ((int) EPlatformErrorNo.eSuccess).ToString());
                result.Add("errorMessage", "success");
                result.Add("msg_channel", ((int) m_platformChannel).ToString());
                // The account is SystemInfo.deviceUniqueIdentifier, so the same device always
                // reports the same account.
                result.Add("account", SystemInfo.deviceUniqueIdentifier);
                callback(JsonUtils.ToJson(result));
            }
        }

        public override void SDKPay(PlatformCallbackWithString callback, SDKPayInfoBase payInfo)
        {
        }

        public override void SDKQuerySkuDetails()
        {
        }

        public override void SDKComment()
        {
            base.SDKComment();
        }

        /// <summary>
        /// 恢复购买历史
        /// </summary>
        public override void SDKRestorePurchase(PlatformCallbackWithString callback)
        {
           
        }

        /// <summary>
        /// 恢复购买历史
        /// </summary>
        private void SDKQueryPurchaseHistory()
        {
           
        }

        private void QuerySkuCallback(string result)
        {
            GameEntry.Logger.Info("返回结果:{0}", result);
            if (!string.IsNullOrEmpty(result))
            {
                // The result must be a flat JSON object of string values, and errorCode must parse
                // as an integer or int.Parse throws.
                var dic = JsonUtils.ToObject<Dictionary<string, string>>(result);
                if (dic.ContainsKey("errorCode"))
                {
                    var errorCode = int.Parse(dic["errorCode"]);
                    if (errorCode == 0)
                    {
                        // Each shop row whose IOSID appears as a key in the result gets an entry
                        // keyed by its Id; for example, a row with Id 5 whose IOSID is present
                        // maps "5" to that key's value. Rows that share an Id overwrite each
                        // other, and the last one wins.
                        List<Tab_Shop> shopDatas = GameEntry.Table.Shop.GetAll();

                        foreach (var shopData in shopDatas)
                        {
                            if (dic.ContainsKey(shopData.IOSID))
                            {
                                if (skuLists.ContainsKey(shopData.Id.ToString()))
                                {
                                    skuLists[shopData.Id.ToString()] = dic[shopData.IOSID];
                                }
                                else
                                {
                                    skuLists.Add(shopData.Id.ToString(), dic[shopData.IOSID]);
                                }
                            }
                        }
                    }
                }
            }

            // This logging runs even when the result was empty or an error, and lists whatever
            // skuLists already held.
            foreach (var pair in skuLists)
            {
                GameEntry.Logger.Info("查询到的商品:{0}, 价格:{1}", pair.Key, pair.Value);
            }

            // The history query is chained here, so it starts after every SKU result, successful
            // or not.
            SDKQueryPurchaseHistory();
        }

        private void QueryPurchaseHistoryCallback(string result)
        {
            GameEntry.Logger.Info("返回结果:{0}", result);
            if (!string.IsNullOrEmpty(result))
            {
                var dic = JsonUtils.ToObject<Dictionary<string, string>>(result);
                if (dic.ContainsKey("errorCode"))
                {
                    var errorCode = int.Parse(dic["errorCode"].ToString());
                    if (errorCode == 0)
                    {
                        List<Tab_Shop> shopDatas = GameEntry.Table.Shop.GetAll();
                        // Reverse index from IOSID to shop Id; when two rows share an IOSID, the
                        // later row's Id wins.
                        Dictionary<string, string> tidList = new Dictionary<string, string>();

                        foreach (var shopData in shopDatas)
                        {
                            if (!tidList.ContainsKey(shopData.IOSID))
                            {
                                tidList.Add(shopData.IOSID, shopData.Id.ToString());
                            }
                            else
                            {
                                tidList[shopData.IOSID] = shopData.Id.ToString();
                            }
                        }

                        if (!dic.ContainsKey("nonConsumptionProductId"))
                        {
                            // Returning here also skips the log loop at the end of the method.
                            return;
                        }

                        // Product IDs arrive joined by ';', so "a;b" yields two lookups. Each ID
                        // must appear as an IOSID in the shop table, otherwise the tidList indexer
                        // throws KeyNotFoundException.
                        var nonConsumptionProductIds = dic["nonConsumptionProductId"].ToString();
                        if (string.IsNullOrEmpty(nonConsumptionProductIds))
                        {
                            return;
                        }

                        var productIds = nonConsumptionProductIds.Split(';');
                        if (productIds == null || productIds.Length <= 0)
                        {
                            return;
                        }

                        for (int i = productIds.Length - 1; i >= 0; i--)
                        {
                            if (purchaseHistoryDict.ContainsKey(productIds[i]))
                            {
                                purchaseHistoryDict[productIds[i]] = tidList[productIds[i]];
                            }
                            else
                            {
                                purchaseHistoryDict.Add(productIds[i], tidList[productIds[i]]);
                            }
                        }
                    }
                }
            }

            foreach (var pair in purchaseHistoryDict)
            {
                GameEntry.Logger.Info("查询到的购买历史，购买时间:{0}, 商品ID:{1}", pair.Key, pair.Value);
            }
        }
    }
}
