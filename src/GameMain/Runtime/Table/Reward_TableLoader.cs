/*
 * Loads the reward table and turns each row's reward string into a single item, keyed the same way
 * as tableMap.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using UnityEngine;

namespace GameMain.Runtime.Table
{
    public class Reward_TableLoader : TableLoader<Tab_Reward>
    {
        protected override string GetTableName()
        {
            return "Tables/Reward.txt";
        }

        protected override void ParseRow(List<string> values, Dictionary<int, Tab_Reward> tableMap)
        {
            base.ParseRow(values, tableMap);

            Tab_Reward.ReadTable(values, tableMap);
        }

        public Dictionary<int, ItemInfo> GetEveryDayRewardItems()
        {
            // A fresh dictionary on every call, keyed by the tableMap key, which
            // Tab_Reward.ReadTable sets to the day; rows whose reward parses to no items are left
            // out, and only the first item of each list is kept.
            Dictionary<int, ItemInfo> _items = new Dictionary<int, ItemInfo>();
            foreach (var item in tableMap)
            {
                List<ItemInfo> _tempReward = item.Value.Reward.ToItemList();
                if (_tempReward.Count == 0)
                {
                    continue;
                }
                ItemInfo _item = _tempReward[0];
                _items.Add(item.Key, _item);
            }
            return _items;
        }
    }
}
