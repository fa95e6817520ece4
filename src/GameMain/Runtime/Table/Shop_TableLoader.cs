/*
 * Loads the shop table and derives two views from it: each shop row's goods as an item list, and
 * the rows up to a type limit ordered by Sort. Both build new collections on every call.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;

namespace GameMain.Runtime.Table
{
    public class Shop_TableLoader : TableLoader<Tab_Shop>
    {
        protected override string GetTableName()
        {
            return "Tables/Shop.txt";
        }

        protected override void ParseRow(List<string> values, Dictionary<int, Tab_Shop> tableMap)
        {
            base.ParseRow(values, tableMap);

            Tab_Shop.ReadTable(values, tableMap);
        }

        public Dictionary<int, List<ItemInfo>> GetRewardItems()
        {
            Dictionary<int, List<ItemInfo>> rewardInfos = new Dictionary<int, List<ItemInfo>>();
            foreach (var item in tableMap.Values)
            {
                // Skips an Id already collected, so when two rows share an Id only the first in
                // enumeration order contributes; the goods list itself may be empty.
                if (rewardInfos.ContainsKey(item.Id))
                {
                    continue;
                }
                List<ItemInfo> _items = item.Goods.ToItemList();
                rewardInfos.Add(item.Id, _items);
            }
            return rewardInfos;
        }

        //获取商店列表
        public List<Tab_Shop> GetAllShop()
        {
            List<Tab_Shop> shopList = new List<Tab_Shop>();
            foreach (var item in tableMap)
            {
                if (item.Value.Type <= 6)
                {
                    shopList.Add(item.Value);
                }
            }
            // List.Sort is not stable, so rows with equal Sort may come back in any order relative
            // to each other.
            shopList.Sort((Tab_Shop itemL, Tab_Shop itemR) =>
            {
                return itemL.Sort.CompareTo(itemR.Sort);
            });
            return shopList;
        }
    }
}
