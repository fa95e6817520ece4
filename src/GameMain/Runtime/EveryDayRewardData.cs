/*
 * Records one daily-login reward entry: the login moment, the end of that day, whether the reward
 * was claimed, and a day number. Init starts an unclaimed entry and Reward marks it claimed;
 * neither method saves, and loading goes through UpdateData.
 */
using Framework.Runtime.Modules;
using Newtonsoft.Json.Linq;
using System;


namespace GameMain.Runtime
{
    [Serializable]
    public sealed class EveryDayRewardData : DataBase<int>
    {
        public DateTime LoginTime { get; private set; }

        public DateTime LoginEndTime { get; private set; }

        public bool Rewarded { get; private set; }

        public int Days { get; private set; }

        public void Init(DateTime dt, int days)
        {
            LoginTime = dt;
            Rewarded = false;
            // LoginEndTime is the next midnight after dt. Example: a login at 15:00 gives 00:00
            // the following day.
            LoginEndTime = dt.Date.AddDays(1);
            Days = days;
        }

        public void Reward()
        {
            Rewarded = true;
        }

        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);
            Id = jsonData.GetInt("Id");
            LoginTime = jsonData.GetDateTime("LoginTime");
            LoginEndTime = jsonData.GetDateTime("LoginEndTime");
            Rewarded = jsonData.GetBoolean("Rewarded");
            Days = jsonData.GetInt("Days");
        }

        protected override void ClearData()
        {
            base.ClearData();
            LoginTime = default;
            LoginEndTime = default;
            Days = 0;
            Rewarded = false;
        }
    }
}
