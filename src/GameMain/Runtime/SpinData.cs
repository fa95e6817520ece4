/*
 * Saved spin-wheel state: free spins left today, extra spins added, the next refresh time, the
 * last reward id and total spins. ReSet refills the daily free count from the Define table and
 * sets the next refresh to the start of tomorrow. SpendCount uses free spins before added ones.
 * Count changes fire RefreshSpinCount, while SetRewardId fires nothing.
 */
using UnityEngine;
using System;
using Framework.Runtime.Modules;
using Newtonsoft.Json.Linq;
using GameMain.Runtime.Table;

namespace GameMain.Runtime
{
    /// <summary>
    /// 转盘数据
    /// </summary>
    [Serializable]
    public sealed class SpinData : DataBase<int>
    {
        /// <summary>
        /// 每日刷新次数
        /// </summary>
        public int CountRefreshEveryDay
        {
            get;
            private set;
        }

        /// <summary>
        /// 刷新时间
        /// </summary>
        public DateTime RefreshTime
        {
            get;
            private set;
        }

        /// <summary>
        /// 增加次数
        /// </summary>
        public int CountAdd
        {
            get;
            private set;
        }

        /// <summary>
        /// 奖励Id
        /// </summary>
        public int RewardId
        {
            get;
            private set;
        }

        /// <summary>
        /// 次数
        /// </summary>
        public int SpinCount
        {
            get;
            private set;
        }

        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);

            Id = jsonData.GetInt("Id");
            CountRefreshEveryDay = jsonData.GetInt("CountRefreshEveryDay");
            RefreshTime = jsonData.GetDateTime("RefreshTime");
            CountAdd = jsonData.GetInt("CountAdd");
            RewardId = jsonData.GetInt("RewardId");
            SpinCount = jsonData.GetInt("SpinCount");
        }

        public void ReSet()
        {
            CountRefreshEveryDay = GameEntry.Table.Define.GetInt((int)EDefine.FreeSpin);
            // Today plus one day is next local midnight, e.g. a reset at 15:00 sets the refresh to
            // the coming midnight.
            RefreshTime = DateTime.Today.AddDays(1);
            GameEntry.Event.Fire(this, UIEvent.RefreshSpinCount);
        }
        public void ModifyCountAdd(int add)
        {
            // Adding a negative value lowers the extra spins.
            CountAdd += add;
            GameEntry.Event.Fire(this, UIEvent.RefreshSpinCount);
        }

        /// <summary>
        /// 消耗免费
        /// </summary>
        public void SpendCount()
        {
            // No spin is taken when free and added spins together are zero or less.
            if((CountRefreshEveryDay+CountAdd) <= 0)
            {
                return;
            }
            SpinCount++;

            // Free spins go first: starting at 1 free and 2 added, calls give (0,2), then (0,1),
            // then (0,0), with SpinCount rising each time.
            if(CountRefreshEveryDay > 0)
                CountRefreshEveryDay--;
            else
                CountAdd--;
            GameEntry.Event.Fire(this, UIEvent.RefreshSpinCount);
        }

        public void SetRewardId(int id)
        {
            RewardId = id;
        }
    }
}
