/*
 * Stores one shop purchase: the table row bought and the time of purchase, under a ulong id. Init
 * sets both values for a new purchase, and UpdateData reloads them and the id from JSON under the
 * same property names.
 */
using System;
using UnityEngine;
using Framework.Runtime;
using Framework.Runtime.Modules;
using Newtonsoft.Json.Linq;
using GameMain.Runtime.Table;

namespace GameMain.Runtime
{
    // 商店数据
    [Serializable]
    public sealed class ShopData : DataBase<ulong>
    {
        public int tableId
        {
            get;
            private set;
        }
        public DateTime buyTime
        {
            get;
            private set;
        }
        public void Init(int id, DateTime dateTime)
        {
            tableId = id;
            buyTime = dateTime;
        }
        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);
            Id = jsonData.GetULong("Id");
            tableId = jsonData.GetInt("tableId");
            buyTime = jsonData.GetDateTime("buyTime");
        }
    }
}
