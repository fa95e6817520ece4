/*
 * Keeps the owned items keyed by a ulong id, plus a second index that groups the same ItemData
 * objects by source. Items loaded from saved JSON are indexed in OnInitData. AddItem creates a new
 * item, indexes it and pushes it through the model manager to be stored. Loading and
 * ReCalCellProduceMultipleOnClick both total the counts of items with ItemID 102 into
 * CellProduceMultipleOnClick, which never drops below 1.
 */
using Framework;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime;
using GameMain.Runtime.Modules.Custom;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameMain.Runtime
{
    public class ItemModel : ModelBaseULong<ItemData>
    {
        /// <summary>
        /// Maps source to (item id to item) and holds the same objects as m_data. It is created in
        /// OnInit, before any data is loaded into it.
        /// </summary>
        private Dictionary<EItemSource, Dictionary<ulong, ItemData>> dic_all_sortBySource;
        /// <summary>
        /// Highest id handed out by AddItem in this instance, used to keep each new id strictly
        /// larger than the last.
        /// </summary>
        private ulong m_lastItemId;
        public ItemModel() { }

        public override EModuleType ModuleType => EModuleType.Item;

        public ulong CellProduceMultipleOnClick
        {
            get; private set;
        }
        protected override void OnInit()
        {
            base.OnInit();
            dic_all_sortBySource = new Dictionary<EItemSource, Dictionary<ulong, ItemData>>();
        }
        protected override void OnInitData(string jsonStr)
        {
            base.OnInitData(jsonStr);
            ulong cellProduceMultipleOnClick = 0;
            foreach (var kv in m_data)
            {
                var src = kv.Value.Source;
                if (!dic_all_sortBySource.ContainsKey(src))
                {
                    dic_all_sortBySource.Add(src, new Dictionary<ulong, ItemData>());
                }
                var dic = dic_all_sortBySource[src];
                // The ContainsKey checks let a repeated load skip ids that are already indexed
                // instead of throwing.
                if (!dic.ContainsKey(kv.Key))
                {
                    dic.Add(kv.Key, kv.Value);
                }

                if (kv.Value.ItemID == 102)
                {
                    cellProduceMultipleOnClick += kv.Value.ItemCount;
                }
            }
            // The multiplier is at least 1: with no such items the sum 0 becomes 1, and counts of
            // 2 and 3 give 5.
            CellProduceMultipleOnClick = Math.Max(1, cellProduceMultipleOnClick);
        }
        /// <summary>
        /// 添加物品
        /// </summary>
        /// <param name="item">物品信息</param>
        /// <param name="src">物品来源</param>
        public ulong AddItem(ItemInfo item,EItemSource src)
        {
            var data = ReferencePool.Acquire<ItemData>();
            // The id is the current tick count, raised past the last id handed out so that items
            // added within the same tick still get distinct ids.
            var now = DateTime.Now;
            var newId = (ulong)now.Ticks;
            if (newId <= m_lastItemId)
            {
                newId = m_lastItemId + 1;
            }
            m_lastItemId = newId;
            data.SetId(newId);
            // The same now value feeds Init, so the item's time matches the tick count its id came
            // from.
            data.Init(item.ItemId, item.ItemCount, now, src);
            if (!dic_all_sortBySource.ContainsKey(src))
            {
                dic_all_sortBySource.Add(src, new Dictionary<ulong, ItemData>());
            }
            var dic = dic_all_sortBySource[src];
            if (!dic.ContainsKey(data.Id))
            {
                dic.Add(data.Id, data);
            }

            var jsonstr = Utility.JsonUtils.ToJson(data);
            // The item reaches m_data through UpdateModelData rather than a direct Add. The
            // multiplier is not recalculated here, so a caller must call
            // ReCalCellProduceMultipleOnClick.
            GameEntry.Model.UpdateModelData(ModuleType, jsonstr);
            return data.Id;
        }
        public void ReCalCellProduceMultipleOnClick()
        {
            // Same total as OnInitData, after which UpdateClickCoinProduce is fired with argument
            // -1 so listeners can read the new value.
            ulong cellProduceMultipleOnClick = 0;
            foreach (var kv in m_data)
            {
                if (kv.Value.ItemID == 102)
                {
                    cellProduceMultipleOnClick += kv.Value.ItemCount;
                }
            }
            CellProduceMultipleOnClick = Math.Max(1, cellProduceMultipleOnClick);
            GameEntry.Event.Fire(this, EventID.UpdateClickCoinProduce, -1);
        }

    }
}
