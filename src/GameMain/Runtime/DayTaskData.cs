/*
 * Tracks one daily task's progress counter, status and last reset time, loaded from JSON by Id.
 * ResetOnZero zeroes progress and reopens the task once local time passes the midnight after the
 * last reset. OnProgress only counts up and leaves status changes to callers.
 */
using Framework.Runtime.Modules;
using Newtonsoft.Json.Linq;
using System;


namespace GameMain.Runtime
{
    [Serializable]
    public sealed class DayTaskData : DataBase<int>
    {
        /// <summary>
        /// Status values are saved as plain ints in JSON, so their numbers must stay stable.
        /// </summary>
        public enum Status
        {
            Complete = 0,
            UnComplete = 1,
            Rewarded = 2,
        }

        public int progress { get; private set; }

        public DateTime lastResetTime { get; private set; }

        public Status status { get; set; }

        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);
            Id = jsonData.GetInt("Id");
            progress = jsonData.GetInt("progress");
            lastResetTime = jsonData.GetDateTime("lastResetTime");
            status = (Status)jsonData.GetInt("status");
        }

        protected override void ClearData()
        {
            base.ClearData();
            this.progress = 0;
            this.lastResetTime = DateTime.Now;
            this.status = Status.UnComplete;
        }

        public void ResetOnZero()
        {
            // The threshold is midnight after the date of lastResetTime. Example: a reset at 23:50
            // on day 1 allows the next reset at 00:00 on day 2, not 24 hours later.
            if (DateTime.Now >= lastResetTime.Date.AddDays(1))
            {
                this.progress = 0;
                this.lastResetTime = DateTime.Now;
                this.status = Status.UnComplete;
            }
        }

        public void OnProgress()
        {
            this.progress++;
        }
    }
}
