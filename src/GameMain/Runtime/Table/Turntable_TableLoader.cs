/*
 * Loads the turntable table and offers the first goods item of a row by id and a weighted random
 * row. Both lookups are built on first use and then reused.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules.Custom;
using UnityEngine;

namespace GameMain.Runtime.Table
{
    public class Turntable_TableLoader : TableLoader<Tab_Turntable>
    {
        protected override string GetTableName()
        {
            return "Tables/Turntable.txt";
        }

        protected override void ParseRow(List<string> values, Dictionary<int, Tab_Turntable> tableMap)
        {
            base.ParseRow(values, tableMap);

            Tab_Turntable.ReadTable(values, tableMap);
        }

        /// <summary>
        /// Row id to the first item parsed from its Goods column; rows with no items are absent, so
        /// GetReward returns null for them.
        /// </summary>
        private Dictionary<int, ItemInfo> dic_reward;

        public ItemInfo GetReward(int id)
        {
            if (dic_reward == null)
            {
                dic_reward = new Dictionary<int, ItemInfo>();
                foreach (var item in tableMap.Values)
                {
                    List<ItemInfo> _tempReward = item.Goods.ToItemList();
                    if (_tempReward.Count == 0)
                    {
                        continue;
                    }
                    dic_reward.Add(item.Id, _tempReward[0]);
                }
            }
            if (dic_reward.ContainsKey(id))
            {
                return dic_reward[id];
            }
            return null;
        }

        private int[,] arr_weight;
        private int total_weight;

        public Tab_Turntable Random()
        {
            Tab_Turntable package = null;
            if (arr_weight == null)
            {
                // One entry per row: [r,0] is the id and [r,1] the cumulative weight through row
                // r, in the tableMap.Values order fixed when the cache is built.
                arr_weight = new int[tableMap.Count, 2];
                total_weight = 0;
                int r = 0;
                foreach (var value in tableMap.Values)
                {
                    arr_weight[r, 0] = value.Id;
                    total_weight += value.Weight;
                    arr_weight[r++, 1] = total_weight;
                }
            }
            package = this[arr_weight[0, 0]];
            // ran is in [0, total); row i+1 is chosen at the highest i whose total ran reaches.
            // Weights 2, 0, 3 give totals 2, 2, 5, so ran 2 to 4 picks row 2, 0 or 1 keeps row 0,
            // and the zero-weight row 1 is never chosen.
            int ran = UnityEngine.Random.Range(0, total_weight);
            for (int i = arr_weight.GetLength(0) - 2; i >= 0; i--)
            {
                if (ran >= arr_weight[i, 1])
                {
                    package = this[arr_weight[i + 1, 0]];
                    break;
                }
            }
            return package;
        }
    }
}
