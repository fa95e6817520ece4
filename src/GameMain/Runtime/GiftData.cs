/*
 * Represents one shop gift. Its state lives in GiftStatus and OpenTime, while its price, reward,
 * sort order and time limit come from the Shop table row with the same Id, bound in UpdateData.
 * That row's Trigger string is split on '_' into an event type, a value resolved to RoleId, and
 * two values resolved to PartId. Unlock opens the gift and starts its clock, IsShow expires it
 * lazily after TimeLimit seconds, Finish closes an open gift, and Reset sets it to Close, with
 * each of these saving through GiftModel.
 */
using Framework.Runtime.Modules;
using Newtonsoft.Json.Linq;
using System;

namespace GameMain.Runtime
{
    [Serializable]
    public sealed class GiftData : DataBase<int>
    {
        public EGiftType GiftType { get; private set; }
        public EGiftStatus GiftStatus { get; private set; }
        public DateTime   OpenTime { get; private set; }
        public int EventType { get; private set; }
        public int RoleId { get; private set; }
        public int PartId { get; private set; }
        /// <summary>
        /// The cached Shop row is null until UpdateData finds one, and every getter returns a
        /// neutral value while it is null.
        /// </summary>
        Table.Tab_Shop tableData;
        public GiftData()
        {
            GiftType = EGiftType.None;
            GiftStatus = EGiftStatus.None;
            // An OpenTime of 0 ticks means the gift has not been opened.
            OpenTime = new DateTime(0);
        }
        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);

            Id = jsonData.GetInt("Id");
            GiftType = (EGiftType)jsonData.GetInt("GiftType");
            GiftStatus = (EGiftStatus)jsonData.GetInt("GiftStatus");
            OpenTime = jsonData.GetDateTime("OpenTime");
            // The row is bound by the same Id that was just loaded, so the gift's table data
            // follows its saved Id.
            tableData = GameEntry.Table.Shop[Id];
            if (tableData != null)
            {
                var data = tableData.Trigger.ToListInt('_');
                // With fewer than four parts, EventType, RoleId and PartId keep their previous
                // values. Example: a trigger of "1_2_3_4" gives EventType 1, RoleId from role key
                // 2, and PartId from that role plus 3 and 4.
                if (data != null && data.Count >= 4)
                {
                    EventType = data[0];
                    RoleId = GameEntry.Table.Role.GetRoleId(data[1]);
                    PartId = GameEntry.Table.Culture.GetPartIdByRSP(RoleId, data[2], data[3]);
                }
            }
        }
        /// <summary>
        /// 执行数据清理
        /// </summary>
        protected override void ClearData()
        {
            base.ClearData();
            GiftType = EGiftType.None;
            GiftStatus = EGiftStatus.None;
            OpenTime = new DateTime(0);
            EventType = 0;
            RoleId = 0;
            PartId = 0;
            tableData = null;
        }
        public bool IsShow()
        {
            if (tableData==null)
            {
                return false;
            }
            // Expiry is checked on read, so IsShow has side effects: an Open gift older than
            // TimeLimit seconds turns OutTime, is saved, and fires RefreshLimitGift. Example:
            // TimeLimit 3600 with the gift opened 3601 seconds ago returns false.
            if((DateTime.Now - OpenTime).TotalSeconds > tableData.TimeLimit && GiftStatus == EGiftStatus.Open)
            {
                GiftStatus = EGiftStatus.OutTime;
                GameEntry.Model.GetModel<GiftModel>().SaveData(this);
                GameEntry.Event.Fire(this, UIEvent.RefreshLimitGift);
            }
            return GiftStatus == EGiftStatus.Open;
        }
        public void Unlock()
        {
            // Opening restarts the clock from now, even if the gift was already open.
            GiftStatus = EGiftStatus.Open;
            OpenTime = DateTime.Now;
            GameEntry.Model.GetModel<GiftModel>().SaveData(this);
            // Only limit-time gifts pop up the gift window, and only when that window is not
            // already showing.
            if (GiftType == EGiftType.LimitTime)
            {
                if (!GameEntry.UI.IsUIShow(UIInfo.UIGiftShowWindow))
                {
                    GameEntry.UI.OpenWindow(UIInfo.UIGiftShowWindow);
                }
                GameEntry.Event.Fire(this, UIEvent.RefreshLimitGift);
            }
        }
        public void Finish()
        {
            // Finish applies only to an open gift, and it restamps OpenTime with the moment of
            // finishing.
            if (GiftStatus != EGiftStatus.Open)
            {
                return;
            }
            GiftStatus = EGiftStatus.Finish;
            OpenTime = DateTime.Now;
            GameEntry.Model.GetModel<GiftModel>().SaveData(this);
        }
        public void Reset()
        {
            // Reset sets Close without touching OpenTime and without firing RefreshLimitGift.
            GiftStatus = EGiftStatus.Close;

            GameEntry.Model.GetModel<GiftModel>().SaveData(this);

        }
        public string GetTimeLimitStr()
        {
            if (tableData == null)
            {
                return "0";
            }
            TimeSpan span = DateTime.Now - OpenTime;
            // The remaining time is the limit minus whole elapsed seconds. Example: a limit of 600
            // with 125.7 seconds elapsed truncates to 125 and formats 475 seconds.
            if (span.TotalSeconds >= tableData.TimeLimit)
            {
                return "0";
            }
            return Utility.Common.FormatTime(tableData.TimeLimit - (int)span.TotalSeconds);
        }
        public int GetMoneyType()
        {
            if (tableData == null)
            {
                return 0;
            }
            return tableData.Currency;
        }

        public float GetMoneyCount()
        {
            if (tableData == null)
            {
                return 0f;
            }
            return tableData.Count;
        }

        public Modules.Custom.ItemInfo GetRewards()
        {
            if (tableData == null)
            {
                return null;
            }
            return tableData.Goods.ToItemInfo();
        }
        public int GetSort()
        {
            if (tableData == null)
            {
                return 0;
            }
            return tableData.Sort;
        }
        public void SetGiftType(EGiftType giftType)
        {
            GiftType = giftType;
        }
        /// <summary>
        /// Changes the status without saving and without firing events.
        /// </summary>
        public void SetGiftStatus(EGiftStatus giftStatus)
        {
            GiftStatus = giftStatus;
        }
    }
}
