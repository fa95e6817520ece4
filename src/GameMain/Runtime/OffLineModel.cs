/*
 * Works out the reward for time away from the game from a single OffLineData record: the last
 * offline time, a cap in seconds and a rate stored in hundredths. OnInitData and OnUpdateData
 * point offLineData at the first entry of m_data. RefreshOffLineData creates that record when none
 * exists and resets its cap and rate from the Define table plus bonuses. GetRewardNum combines the
 * span, cap, rate, speed and a per-type percentage. The offline time only moves forward while the
 * record is marked rewarded.
 */
using Framework.Runtime.Modules;
using System;
using GameMain.Runtime.Modules.Custom;
using Framework;
using Framework.Runtime;
using Newtonsoft.Json;

namespace GameMain.Runtime
{
    public class OffLineModel : ModelBase<OffLineData>
    {
        /// <summary>
        /// Default pays 100 percent; Video and Diamond take their percentage from Define entries 7
        /// and 8.
        /// </summary>
        public enum RewardType
        {
            Default,
            Video,
            Diamond,
        }
        /// <summary>
        /// The single record this model works on; null until data is loaded or RefreshOffLineData
        /// creates one.
        /// </summary>
        private OffLineData offLineData;
        /// <summary>
        /// Set on the first call to GetOffLineSpan and never reassigned, so every later span is
        /// measured up to that same moment.
        /// </summary>
        DateTime? currentDateTime;
        public OffLineModel() { }

        public override EModuleType ModuleType => EModuleType.OffLine;

        protected override void OnInitData(string jsonStr)
        {
            base.OnInitData(jsonStr);
            offLineData = null;
            // Only the first entry is used; with an empty m_data the field stays null.
            foreach (var kv in m_data)
            {
                offLineData = kv.Value;
                break;
            }
        }
        protected override void OnUpdateData(string jsonStr)
        {
            base.OnUpdateData(jsonStr);
            // Unlike OnInitData, the field is not cleared first, so it keeps its old value when
            // m_data is empty.
            foreach (var kv in m_data)
            {
                offLineData = kv.Value;
                break;
            }
        }
        public void SaveData(bool refreshTime = true)
        {
            // The time goes through SetOffLineTime, which does nothing until the record is marked
            // rewarded.
            if (refreshTime)
            {
                SetOffLineTime(DateTime.Now);
            }
            SaveData(offLineData);
            GameEntry.Logger.Info("SetOffLineTime : " + JsonConvert.SerializeObject(offLineData));
        }
        public ulong GetRewardNum(ulong speed, RewardType type)
        {
            uint rate = 100;
            switch (type)
            {
                case RewardType.Video:
                    rate = (uint)GameEntry.Table.Define.GetInt(7);
                    break;
                case RewardType.Diamond:
                    rate = (uint)GameEntry.Table.Define.GetInt(8);
                    break;
            }
            // Seconds away are capped at Max_OffLineTime, then multiplied by the rate factor and
            // by speed, divided by 100 and scaled by the type's percentage. Example: 7200 s away,
            // a 3600 s cap, stored rate 50 (factor 0.5), speed 200 and Default give 3600 × 0.5 ×
            // 200 / 100 = 3600, and then 3600 × 100 / 100 = 3600.
            var value = (float)(ulong)Math.Min(GetOffLineSpan().Ticks / TimeSpan.TicksPerSecond, GetMax_OffLineTime()) * GetMax_OffLineRate() * speed / 100f;
            value = value * rate / 100f;
            return Convert.ToUInt64(value);
        }
        public TimeSpan GetOffLineSpan()
        {
            currentDateTime ??= DateTime.Now;
            // A missing record, or a last offline time at or after the fixed current time, gives a
            // zero span.
            if (offLineData == null || currentDateTime <= offLineData.LastOffLineTime)
            {
                return default;
            }
            return currentDateTime.Value - offLineData.LastOffLineTime;
        }
        /// <summary>
        /// 获取离线最大奖励时长
        /// </summary>
        public uint GetMax_OffLineTime()
        {
            if (offLineData == null)
            {
                return 0;
            }
            return offLineData.Max_OffLineTime;
        }
        /// <summary>
        /// 获取离线最大奖励倍率
        /// </summary>
        public float GetMax_OffLineRate()
        {
            if (offLineData == null)
            {
                return 0;
            }
            // Stored in hundredths: a stored 150 gives 1.5.
            return (float)offLineData.Max_OffLineRate / 100;
        }
        /// <summary>
        /// 设置下线的时间
        /// </summary>
        public void SetOffLineTime(DateTime dateTime)
        {
            // While Rewarded is false the stored time is kept, so the span since then keeps
            // growing.
            if (offLineData == null || !offLineData.Rewarded)
            {
                return;
            }
            offLineData.SetOffLineTime(dateTime);
        }
        /// <summary>
        /// 设置最大奖励时间
        /// </summary>
        public void SetMax_OffLineTime(uint value)
        {
            if (offLineData == null)
            {
                return;
            }
            offLineData.SetMax_OffLineTime(value);
        }
        /// <summary>
        /// 设置最大奖励倍率
        /// </summary>
        public void SetMax_OffLineRate(byte value)
        {
            if (offLineData == null)
            {
                return;
            }
            offLineData.SetMax_OffLineRate(value);
        }
        /// <summary>
        /// 刷新离线数据
        /// </summary>
        public void RefreshOffLineData(uint rateAdd, uint timeAdd)
        {
            // On first use a record is created, marked rewarded with the current time and
            // registered through UpdateModelData.
            if (offLineData == null)
            {
                offLineData = ReferencePool.Acquire<OffLineData>();
                offLineData.SetOffLineTime(DateTime.Now);
                offLineData.SetRewarded();
                GameEntry.Model.UpdateModelData(ModuleType, Utility.JsonUtils.ToJson(offLineData));
            }
            // The rate is Define entry 17 times 100 plus rateAdd; for example 2 and 30 give 230,
            // which GetMax_OffLineRate reads as 2.3.
            uint rate = (uint)(GameEntry.Table.Define.GetInt(17) * 100);
            rate += rateAdd;
            offLineData.SetMax_OffLineRate(rate);
            // The cap is the time-of-day part of Define entry 16 in whole seconds plus timeAdd;
            // for example 02:00:00 and 600 give 7800.
            uint time = (uint)(GameEntry.Table.Define.GetDateTime(16).TimeOfDay.Ticks / TimeSpan.TicksPerSecond);
            time += timeAdd;
            offLineData.SetMax_OffLineTime(time);
        }
        /// <summary>
        /// 更新为已奖励数据
        /// </summary>
        public void SetRewarded()
        {
            if(offLineData == null)
            {
                return;
            }
            offLineData.SetRewarded();
        }
    }
}
