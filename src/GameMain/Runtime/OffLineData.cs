/*
 * Save record for offline rewards: when the player last went offline, the reward caps for time and
 * rate, and whether the reward for that offline period was claimed.
 */
using System;
using Framework.Runtime.Modules;
using Newtonsoft.Json.Linq;

namespace GameMain.Runtime
{
    [Serializable]
    public sealed class OffLineData : DataBase<int>
    {
        /// <summary>
        /// 最后离线时间
        /// </summary>
        public DateTime LastOffLineTime { get; private set; }

        /// <summary>
        /// 最大离线奖励时间
        /// </summary>
        public uint Max_OffLineTime { get; private set; }

        /// <summary>
        /// 最大离线奖励倍率
        /// </summary>
        public uint Max_OffLineRate { get; private set; }
        
        //是否已领取奖励
        public bool Rewarded { get; private set; }

        public OffLineData()
        {
            // A new record counts from its creation time rather than from DateTime's minimum
            // value; ClearData does the same.
            LastOffLineTime = DateTime.Now;
        }

        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);
            Id = jsonData.GetInt("Id");
            LastOffLineTime = jsonData.GetDateTime("LastOffLineTime");
            // Both caps are stored unsigned, and a cleared record holds 0 for each.
            Max_OffLineTime = jsonData.GetUInt("Max_OffLineTime");
            Max_OffLineRate = jsonData.GetUInt("Max_OffLineRate");
            Rewarded = jsonData.GetBoolean("Rewarded");
        }


        protected override void ClearData()
        {
            base.ClearData();
            LastOffLineTime = DateTime.Now;
            Max_OffLineTime = 0u;
            Max_OffLineRate = 0u;
        }

        /// <summary>
        /// Starting a new offline period clears Rewarded, so the reward can be claimed once more;
        /// SetRewarded marks the claim.
        /// </summary>
        public void SetOffLineTime(DateTime dateTime)
        {
            LastOffLineTime = dateTime;
            Rewarded = false;
        }

        public void SetMax_OffLineTime(uint value)
        {
            Max_OffLineTime = value;
        }

        public void SetMax_OffLineRate(uint value)
        {
            Max_OffLineRate = value;
        }

        public void SetRewarded()
        {
            Rewarded = true;
        }
    }
}
