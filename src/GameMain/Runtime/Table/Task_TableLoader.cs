/*
 * Loads the task table and turns each task's reward string into one pooled item, cached per task
 * key. ParseRewards fills the cache whenever GetReward finds it empty.
 */
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using UnityEngine;

namespace GameMain.Runtime.Table
{
    public class Task_TableLoader : TableLoader<Tab_Task>
    {
        protected override string GetTableName()
        {
            return "Tables/Task.txt";
        }

        protected override void ParseRow(List<string> values, Dictionary<int, Tab_Task> tableMap)
        {
            base.ParseRow(values, tableMap);

            Tab_Task.ReadTable(values, tableMap);

        }

        private Dictionary<int, ItemInfo> dic_rewards = new Dictionary<int, ItemInfo>();

        private void ParseRewards()
        {
            foreach (var item in tableMap)
            {
                string[] sp = item.Value.Reward.Split('_');
                // Accepts only an even count of at least two underscore-separated parts and reads
                // just the first pair as id and count: "5_10" gives item 5 with count 10, while
                // "5" or "5_10_3" is skipped.
                if (sp.Length % 2 != 0 || sp.Length <= 1)
                {
                    continue;
                }
                int itemId = sp[0].ToInt32();
                ulong itemCount = sp[1].ToUInt64();
                // The count is unsigned, so this check only rejects zero for it; ids of zero or
                // below are dropped as well.
                if (itemId <= 0 || itemCount <= 0)
                {
                    continue;
                }

                ItemInfo itemInfo = ReferencePool.Acquire<ItemInfo>();
                itemInfo.Init(itemId, itemCount);
                dic_rewards[item.Key] = itemInfo;
            }
        }

        public ItemInfo GetReward(int tableId)
        {
            // Emptiness doubles as the built flag, so if no task yields a reward the table is
            // scanned again on every call.
            if (dic_rewards.Count == 0)
            {
                ParseRewards();
            }

            if (dic_rewards.ContainsKey(tableId))
            {
                return dic_rewards[tableId];
            }
            return null;
        }
    }
}
