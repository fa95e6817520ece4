/*
 * Keeps the player's shop purchase records, keyed by a ulong uid, and counts purchases per shop
 * table id to enforce buy limits. On data load it rebuilds those counts from the stored records,
 * queries SKU details and starts a repeating interstitial-ad timer. The timer stops once shop
 * table id 10003 has a count entry. Buy writes a new record through the model system and counts
 * it. Backup keeps only limit-tracked records. Restore replays them, recounts, and re-grants their
 * reward items through AddItem events.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;
using GardeTix;
using System;
using System.Collections.Generic;

namespace GameMain.Runtime
{
    public class ShopModel : ModelBaseULong<ShopData>
    {
        /// <summary>
        /// Reward item lists per shop table id, taken from the shop table. Buy and GetItemInfos
        /// hand out these same list instances.
        /// </summary>
        private Dictionary<int, List<ItemInfo>> dic_rewardItems;
        /// <summary>
        /// Per table id purchase count. Entries exist only for items whose CanBuyMultiples is
        /// nonzero. Positive-limit items count up, and negative-limit items count down for today's
        /// purchases.
        /// </summary>
        private Dictionary<int, int> dic_buyTimes;
        public ShopModel() : base()
        {
        }

        public override EModuleType ModuleType => EModuleType.Shop;

        protected override void OnInit()
        {
            base.OnInit();

        }
        protected override void OnInitData(string jsonStr)
        {
            // The base call fills m_data first; the counts rebuilt below depend on it.
            base.OnInitData(jsonStr);
            dic_rewardItems = GameEntry.Table.Shop.GetRewardItems();
            dic_buyTimes = new Dictionary<int, int>();
            foreach (var item in m_data.Values)
            {
                AddBuyTimes(item);
            }
            PlatformManager.GetInstance().SDKQuerySkuDetails();

            PlayAD();
        }

        /// <summary>
        /// Ad interval in milliseconds. It is computed only while it is 0, so later reschedules
        /// reuse it. A configured 0 makes the next call compute it again.
        /// </summary>
        private uint spanToPlayAD = 0;
        private bool bPlayAD = false;
        private void PlayAD()
        {
            if (spanToPlayAD == 0)
            {
                long value;
                if (PlatformManager.GetInstance().TryGetRemoteConfigValueByLong("chapingad_open", out value))
                {
                    // A present config value turns ads on only when it is above 0; a missing value
                    // leaves them on.
                    bPlayAD = value > 0;
                }
                else
                {
                    bPlayAD = true;
                }
                var accountModel = GameEntry.Model.GetModel<AccountModel>();
                AccountData accountData = accountModel.GetAccountData();
                // Without account data the registration time is now, so the player counts as being
                // in the first day.
                DateTime registerTime = DateTime.Now;
                if (accountData != null)
                {
                    registerTime = accountModel.GetAccountData().RegisterData;
                }

                // The first-day interval applies up to the midnight after the registration date.
                // Registered at 15:00, the day1 value is used until 00:00 the next day, and the
                // day2 value after that.
                DateTime registerDayEnd = registerTime.Date.AddDays(1);
                if (DateTime.Now <= registerDayEnd)
                {
                    if (PlatformManager.GetInstance().TryGetRemoteConfigValueByLong("chapingad_day1", out value))
                    {
                        // The config value is in seconds: 90 becomes 90000 ms.
                        spanToPlayAD = (uint)value * 1000;
                    }
                    else
                    {
                        spanToPlayAD = (uint)(GameEntry.Table.Define.GetInt(DefCode.ChaPingADDay1IntervalTime) * 1000);
                    }
                }
                else
                {
                    if (PlatformManager.GetInstance().TryGetRemoteConfigValueByLong("chapingad_day2", out value))
                    {
                        spanToPlayAD = (uint)value * 1000;
                    }
                    else
                    {
                        spanToPlayAD = (uint)(GameEntry.Table.Define.GetInt(DefCode.ChaPingADDay2IntervalTime) * 1000);
                    }
                }
            }
            if (!bPlayAD)
                return;

            // Each firing raises PlayInterstitialAd and calls PlayAD again, which schedules the
            // next timer with the stored interval. The chain ends only when table id 10003 has a
            // count entry.
            GameEntry.Timer.AddTimer(this, spanToPlayAD, ()=>
            {
                if(dic_buyTimes.ContainsKey(10003))
                {
                    return;
                }
                GameEntry.Event.Fire(this, EventID.PlayInterstitialAd);
                PlayAD();
            });
        }

        /// <summary>
        /// The new record is pooled, stamped with the current time, and persisted as JSON via
        /// UpdateModelData before being counted. list_items is never null: it is the table's list
        /// or a new empty one.
        /// </summary>
        public ShopData Buy(ulong uid,int id, out List<ItemInfo> list_items)
        {
            ShopData data = Framework.Runtime.ReferencePool.Acquire<ShopData>();
            var time = DateTime.Now;
            data.Init(id, time);
            data.SetId(uid);
            if (dic_rewardItems.ContainsKey(id))
            {
                list_items = dic_rewardItems[id];
            }
            else
            {
                list_items = new List<ItemInfo>();
            }
            string json = Utility.JsonUtils.ToJson(data);
            GameEntry.Model.UpdateModelData(ModuleType, json);

            AddBuyTimes(data);
            return data;
        }

        public List<ItemInfo> GetItemInfos(int tableId)
        {
            // Returns null for an unknown id, unlike Buy, which gives an empty list.
            if (dic_rewardItems.ContainsKey(tableId))
            {
                return dic_rewardItems[tableId];
            }
            return null;
        }

        /// <summary>
        /// Ids with no count entry are always buyable. Otherwise absolute values are compared. With
        /// CanBuyMultiples -3 and a count of -3, 3 &lt; 3 is false, so no more buys are allowed
        /// today.
        /// </summary>
        public bool HasBuyTimes(int tableId)
        {
            Tab_Shop item = GameEntry.Table.Shop[tableId];
            if (!dic_buyTimes.ContainsKey(tableId))
            {
                return true;
            }
            var maxTimes = Math.Abs(item.CanBuyMultiples);
            int buyTime =  Math.Abs(dic_buyTimes[tableId]);
            if (buyTime < maxTimes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects shop ids from the Google or Apple purchase history that can be restored. An id
        /// is skipped if it parses to 0, already has a count, or has a limit of 0 or below. Each id
        /// is added once.
        /// </summary>
        public List<int> GetIdsCanRestore()
        {
            List<int> ids = new List<int>();

            PlatformSDK sdk = PlatformManager.GetInstance().GetSDK();
            GoogleSDK googleSDK = sdk as GoogleSDK;
            if(googleSDK != null)
            {
                foreach(var idstr in googleSDK.purchaseHistoryDict.Values)
                {
                    GameEntry.Logger.Info("purchaseHistoryDict : " + idstr);
                    int id = ExtendsCSharp.ToInt32(idstr);
                    if (id == 0) continue;
                    if (dic_buyTimes.ContainsKey(id)) continue;
                    Tab_Shop table = GameEntry.Table.Shop[id];
                    if (table.CanBuyMultiples <= 0) continue;
                    if (!ids.Contains(id))
                    {
                        ids.Add(id);
                    }
                    GameEntry.Logger.Info("GetIdsCanRestore : " + id);
                }
            }

            AppleStoreSDK appleStoreSDK = sdk as AppleStoreSDK;
            if (appleStoreSDK != null)
            {
                foreach (var idstr in appleStoreSDK.purchaseHistoryDict.Values)
                {
                    GameEntry.Logger.Info("purchaseHistoryDict : " + idstr);
                    int id = ExtendsCSharp.ToInt32(idstr);
                    if (id == 0) continue;
                    if (dic_buyTimes.ContainsKey(id)) continue;
                    Tab_Shop table = GameEntry.Table.Shop[id];
                    if (table.CanBuyMultiples <= 0) continue;
                    if (!ids.Contains(id))
                    {
                        ids.Add(id);
                    }
                    GameEntry.Logger.Info("GetIdsCanRestore : " + id);
                }
            }
            return ids;
        }

        /// <summary>
        /// A limit of 0 means the item is never counted. A positive limit counts every record. A
        /// negative limit creates an entry but decrements it only for records bought after today's
        /// midnight, so older records leave it at 0.
        /// </summary>
        private void AddBuyTimes(ShopData item)
        {
            Tab_Shop Table = GameEntry.Table.Shop[item.tableId];
            if (Table == null) return;
            if (Table.CanBuyMultiples == 0) return;
            if (!dic_buyTimes.ContainsKey(item.tableId))
            {
                dic_buyTimes.Add(item.tableId, 0);
            }
            if(Table.CanBuyMultiples > 0)
            {
                dic_buyTimes[item.tableId] += 1;
            }
            else if(Table.CanBuyMultiples < 0)
            {
                if(item.buyTime > DateTime.Now.Date)
                {
                    dic_buyTimes[item.tableId] -= 1;
                }
            }
        }

        public override string GetBackup(EBackupType eType)
        {
            // Only records whose table id has a count entry, that is, a nonzero limit, go into the
            // backup, as an array of JSON strings.
            List<string> jsons = new List<string>();
            foreach (var item in m_data.Values)
            {
                if (!dic_buyTimes.ContainsKey(item.tableId))
                    continue;
                string json = Utility.JsonUtils.ToJson(item);
                jsons.Add(json);
            }
            string jsonArray = Utility.JsonUtils.ToJson(jsons.ToArray());
            return jsonArray;
        }

        public override void RestoreFromBackup(string jsonStr)
        {
            // Each JSON string is applied as a model update. Counts are then added to the existing
            // dic_buyTimes without clearing it, and every record's rewards are fired as AddItem
            // events from the Shop source.
            base.RestoreFromBackup(jsonStr);
            string[] jsons = Utility.JsonUtils.ToObject<string[]>(jsonStr);
            if(jsons != null && jsons.Length > 0)
            {
                for(int i=0;i< jsons.Length;++i)
                {
                    string json = jsons[i];
                    GameEntry.Model.UpdateModelData(ModuleType, json);
                }
            }
            foreach(var item in m_data.Values)
            {
                AddBuyTimes(item);
                List<ItemInfo> infos = GetItemInfos(item.tableId);
                if (infos == null)
                    continue;
                infos.ForEach(it =>
                {
                     GameEntry.Event.Fire(this, EventID.AddItem, it, EItemSource.Shop,false);
                });
            }
        }
    }
}
