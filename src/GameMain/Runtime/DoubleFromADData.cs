/*
 * Keeps a remaining-uses counter and its last reset time, loaded from JSON. Init and ResetOnZero
 * refill it to a count the caller supplies, and ResetOnZero does so only after the local midnight
 * following the last reset. CostCount decrements the counter without going below zero.
 */
using Framework.Runtime.Modules;
using Newtonsoft.Json.Linq;
using System;


namespace GameMain.Runtime
{
    [Serializable]
    public sealed class DoubleFromADData : DataBase<int>
    {
        public DateTime lastResetTime { get; private set; }

        public int countRemain { get; private set; }

        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);
            countRemain = jsonData.GetInt("countRemain");
            lastResetTime = jsonData.GetDateTime("lastResetTime");
            Id = jsonData.GetInt("Id");
        }

        protected override void ClearData()
        {
            base.ClearData();
            this.countRemain = 0;
            this.lastResetTime = DateTime.Now;
        }

        public void Init(int count)
        {
            this.countRemain = count;
            this.lastResetTime = DateTime.Now;
        }

        public void ResetOnZero(int count)
        {
            // Uses the same midnight rule as DayTaskData. Example: a refill at 08:00 allows the
            // next refill from the following midnight.
            if (DateTime.Now >= lastResetTime.Date.AddDays(1))
            {
                this.countRemain = count;
                this.lastResetTime = DateTime.Now;
            }
        }

        public void CostCount()
        {
            // At zero the call does nothing, so countRemain stays non-negative and the caller gets
            // no signal that nothing was spent.
            if (this.countRemain > 0)
            {
                this.countRemain--;
            }
        }
    }
}
