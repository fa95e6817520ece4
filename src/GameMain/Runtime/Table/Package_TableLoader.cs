/*
 * Loads the package table and serves two lookups built lazily from it: the first reward item of a
 * package by id, and a weighted random pick of a package. Both caches are filled from tableMap on
 * their first call and then reused for the life of the loader instance.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules.Custom;
using UnityEngine;

namespace GameMain.Runtime.Table
{
    public class Package_TableLoader : TableLoader<Tab_Package>
    {
        protected override string GetTableName()
        {
            return "Tables/Package.txt";
        }

        protected override void ParseRow(List<string> values, Dictionary<int, Tab_Package> tableMap)
        {
            base.ParseRow(values, tableMap);

            Tab_Package.ReadTable(values, tableMap);
        }

        /// <summary>
        /// Package id to the first item of its reward list; stays null until GetReward first runs.
        /// </summary>
        private Dictionary<int, ItemInfo> dic_reward;

        public ItemInfo GetReward(int id)
        {
            if (dic_reward == null)
            {
                dic_reward = new Dictionary<int, ItemInfo>();
                foreach (var item in tableMap.Values)
                {
                    List<ItemInfo> _tempReward = item.Reward.ToItemList();
                    if (_tempReward.Count == 0)
                    {
                        continue;
                    }
                    // Only the first parsed item is kept, and rows whose reward yields no items
                    // get no entry, so GetReward returns null for them just as for unknown ids.
                    dic_reward.Add(item.Id, _tempReward[0]);
                }
            }
            if (dic_reward.ContainsKey(id))
            {
                return dic_reward[id];
            }
            return null;
        }

        /// <summary>
        /// Per row, [r,0] holds the package id and [r,1] the running weight total through that row;
        /// weights 5, 3, 2 give totals 5, 8, 10.
        /// </summary>
        private int[,] arr_weight;
        private int total_weight;

        public Tab_Package Random()
        {
            Tab_Package package = null;
            if (arr_weight == null)
            {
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
            // Range with int arguments excludes the maximum, so ran lies in [0, total). With
            // totals 5, 8, 10 the backward scan picks row 2 for 8 or 9, row 1 for 5 to 7, and
            // otherwise keeps row 0.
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
