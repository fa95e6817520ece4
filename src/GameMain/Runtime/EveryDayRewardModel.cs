/*
 * Tracks login days as a chain of records and hands out a reward per day number. Login creates a
 * new record when there is none or the time is past the latest record's LoginEndTime, numbering
 * its Days one past the previous record. OnInitData rebuilds the latest record and the unclaimed
 * list from saved data and loads the reward table. GetTodayReward claims the latest record,
 * GetUnRewardItems claims every record that was unclaimed at load time, and GetToday maps the day
 * count onto the reward table cyclically.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using System;
using System.Collections.Generic;

namespace GameMain.Runtime
{
    /// <summary>
    /// 每日奖励
    /// </summary>
    public class EveryDayRewardModel : ModelBase<EveryDayRewardData>
    {
        Dictionary<int, ItemInfo> dic_rewardItems;
        List<EveryDayRewardData> list_unRewardData;
        EveryDayRewardData lastRewardData = null;
        public override EModuleType ModuleType
        {
            get
            {
                return EModuleType.EveryDayReward;
            }
        }

        public bool Login()
        {
            DateTime now = DateTime.Now;
            // Returns false when a new day record was made, and true when the login still falls
            // within the latest record.
            if (lastRewardData == null || now > lastRewardData.LoginEndTime)
            {
                int days = 1;
                if (lastRewardData != null)
                {
                    days = lastRewardData.Days + 1;
                }
                EveryDayRewardData erdata = ReferencePool.Acquire<EveryDayRewardData>();
                erdata.Init(now, days);
                // The id is the current record count, e.g. 0 for the first record or 3 when three
                // exist.
                erdata.SetId(this.m_data.Count);
                lastRewardData = erdata;
                var json = Utility.JsonUtils.ToJson(erdata);
                GameEntry.Model.UpdateModelData(ModuleType, json);
                return false;
            }
            return true;
        }
        protected override void OnInitData(string jsonStr)
        {
            base.OnInitData(jsonStr);
            list_unRewardData = new List<EveryDayRewardData>(2);
            // A cleared game (prestige, reset) starts with no last record.
            lastRewardData = null;
            foreach(EveryDayRewardData erdata in this.m_data.Values)
            {
                if (!erdata.Rewarded)
                {
                    list_unRewardData.Add(erdata);
                }
                // The latest record is the one with the greatest LoginEndTime, not the highest id.
                if(lastRewardData==null || lastRewardData.LoginEndTime<erdata.LoginEndTime)
                {
                    lastRewardData = erdata;
                }
            }
            // Reward items keyed by day number, as read by GetToday and GetUnRewardItems.
            dic_rewardItems = GameEntry.Table.Reward.GetEveryDayRewardItems();
        }

        public List<ItemInfo> GetUnRewardItems()
        {
            List<ItemInfo> list = new List<ItemInfo>(2);
            for(int i = 0; i < list_unRewardData.Count; i++)
            {
                EveryDayRewardData erdata = list_unRewardData[i];
                if(dic_rewardItems.ContainsKey(erdata.Days))
                {
                    list.Add(dic_rewardItems[erdata.Days]);
                }
                // Every unclaimed record is marked claimed and saved even when its day has no
                // reward entry.
                erdata.Reward();
                SaveData(erdata);
            }
            // Records made by Login after init were never in this list; they are claimed through
            // GetTodayReward, and a second call here returns nothing until OnInitData rebuilds the
            // list.
            list_unRewardData.Clear();
            return list;
        }

        public ItemInfo GetTodayReward()
        {
            if (lastRewardData != null && !lastRewardData.Rewarded)
            {
                lastRewardData.Reward();
                SaveData(lastRewardData);
                // The lookup happens after the record is marked claimed, so a day with no table
                // entry still uses up the claim and returns null.
                int today = GetToday();
                if (dic_rewardItems.ContainsKey(today))
                {
                    return dic_rewardItems[today];
                }
            }
            return null;
        }

        public Dictionary<int, ItemInfo> GetAllRewardItems()
        {
            // Returns a new dictionary, so changes to it leave the cached one alone, though the
            // ItemInfo objects are shared.
            return new Dictionary<int, ItemInfo>(dic_rewardItems);
        }
        public int GetToday()
        {
            //m.取余数
            int today = 0;
            if (lastRewardData !=null)
            {
                // Days wrap around the table size: with 7 entries, day 9 gives 2 and day 14 gives
                // 0, which becomes 7 below; with no record, today stays 0 and also becomes the
                // table size.
                today = lastRewardData.Days % dic_rewardItems.Count;
            }
            if (today == 0)
            {
                today = dic_rewardItems.Count;
            }
            // Yields 1 when there is no record and the table is empty.
            return System.Math.Max(1,today);
        }
    }
}
