/*
 * Save record for an owned item stack keyed by a ulong Id: item id, count, time obtained and
 * source, restored from JSON and reset to sentinel values when cleared.
 */
using System;
using Framework.Runtime.Modules;
using Newtonsoft.Json.Linq;

namespace GameMain.Runtime
{
    [Serializable]
    public sealed class ItemData : DataBase<ulong>
    {
        /// <summary>
        /// 物品数据
        /// </summary>
        public int ItemID { get; private set; }

        /// <summary>
        /// 物品数量
        /// </summary>
        public ulong ItemCount { get; private set; }

        /// <summary>
        /// 获取时间
        /// </summary>
        public DateTime Time_Get { get; private set; }

        /// <summary>
        /// 获取来源
        /// </summary>
        public EItemSource Source { get; private set; }

        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);
            Id = jsonData.GetULong("Id");
            ItemID = jsonData.GetInt("ItemID");
            ItemCount = jsonData.GetULong("ItemCount");
            Time_Get = jsonData.GetDateTime("Time_Get");
            Source = (EItemSource) jsonData.GetInt("Source");
        }

        protected override void ClearData()
        {
            base.ClearData();
            // -1 and EItemSource.Max mark a cleared record that holds no item.
            ItemID = -1;
            ItemCount = 0;
            Time_Get = default(DateTime);
            Source = EItemSource.Max;
        }

        /// <summary>
        /// Fills the item fields but leaves Id unchanged, so the key has to be set separately.
        /// </summary>
        public void Init(int id, ulong count, DateTime dt, EItemSource src)
        {
            ItemID = id;
            ItemCount = count;
            Time_Get = dt;
            Source = src;
        }
    }
}
