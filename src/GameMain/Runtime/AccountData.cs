using Framework.Runtime.Modules;
using Newtonsoft.Json.Linq;
using System;

namespace GameMain.Runtime
{
    [Serializable]
    public class AccountData : DataBase<int>
    {
        public string DeviceId { get; private set; }
        public double CoinCostTotal { get; private set; }
        public double CoinProduceTotal { get; private set; }
        public ulong DiamondCostTotal { get; private set; }
        public ulong DiamondProduceTotal { get; private set; }
        public ulong DiamondFromShopCostTotal { get; private set; }
        public ulong DiamondFromShopProduceTotal { get; private set; }
        public int CurrentRoleId { get; private set; }
        public int DoubleSpeedTime { get; private set; }
        public bool IsFinishGuide { get; private set; }
        public long OnlineTotalTime { get; private set; }   //总在线时长
        public EGrowLevel GrowLevel { get; private set; }//成长档次
        public DateTime RegisterData { get; private set; }
        public int LastBuyLimitGiftTime { get; private set; }

        /// <summary>
        /// Starts GrowLevel at Ten, the same fallback that InitTableData and ClearData use.
        /// </summary>
        public AccountData()
        {
            CoinCostTotal = 0;
            DiamondCostTotal = 0;
            GrowLevel = EGrowLevel.Ten;
        }

        /// <summary>
        /// Copies each field from the saved JSON by key; OnlineTotalTime is read as an unsigned
        /// value and cast to long.
        /// </summary>
        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);

            Id = jsonData.GetInt("Id");
            DeviceId = jsonData.GetString("DeviceId");
            CoinCostTotal = jsonData.GetDouble("CoinCostTotal");
            CoinProduceTotal = jsonData.GetDouble("CoinProduceTotal");
            DiamondCostTotal = jsonData.GetULong("DiamondCostTotal");
            DiamondProduceTotal = jsonData.GetULong("DiamondProduceTotal");
            DiamondFromShopCostTotal = jsonData.GetULong("DiamondFromShopCostTotal");
            DiamondFromShopProduceTotal = jsonData.GetULong("DiamondFromShopProduceTotal");
            CurrentRoleId = jsonData.GetInt("CurrentRoleId");
            DoubleSpeedTime = jsonData.GetInt("DoubleSpeedTime");
            IsFinishGuide = jsonData.GetBoolean("IsFinishGuide");
            OnlineTotalTime = (long)jsonData.GetULong("OnlineTotalTime");
            GrowLevel = jsonData.GetEnum<EGrowLevel>("GrowLevel");
            RegisterData = jsonData.GetDateTime("RegisterData");
            LastBuyLimitGiftTime = jsonData.GetInt("LastBuyLimitGiftTime");
        }

        /// <summary>
        /// 执行数据清理
        /// </summary>
        protected override void ClearData()
        {
            // Resets every field to its default except RegisterData, which keeps its last value.
            base.ClearData();

            Id = 0;
            DeviceId = string.Empty;
            CoinCostTotal = 0;
            CoinProduceTotal = 0;
            DiamondCostTotal = 0;
            DiamondProduceTotal = 0;
            DiamondFromShopCostTotal = 0;
            DiamondFromShopProduceTotal = 0;
            CurrentRoleId = 0;
            DoubleSpeedTime = 0;
            IsFinishGuide = false;
            OnlineTotalTime = 0;
            GrowLevel = EGrowLevel.Ten;
            LastBuyLimitGiftTime = 0;
        }

        protected override void InitTableData()
        {
            base.InitTableData();
            // If GrowLevel is still the enum's zero value after table init, it falls back to Ten,
            // matching the constructor.
            if (GrowLevel == 0)
            {
               GrowLevel = EGrowLevel.Ten;
            }
        }

        public void SetDeviceId(string deviceId)
        {
            DeviceId = deviceId;
        }

        public void SetCointCount(ulong count)
        {
            CoinProduceTotal = count;
        }

        public void SetDiamondCount(int count)
        {
            DiamondProduceTotal = (uint)count;
        }

        public void SetCurrentRoleId(int roleId)
        {
            CurrentRoleId = roleId;
        }

        public void SetGuide(bool isFinish)
        {
            IsFinishGuide = isFinish;
        }

        public void SetGrowLevel(EGrowLevel growLevel)
        {
            GrowLevel = growLevel;
        }

        /// <summary>
        /// 注册是数据
        /// </summary>
        public void InitCreateData()
        {
            // Prepares a newly registered account with the guide unfinished and no online time;
            // all other fields keep whatever they already hold.
            IsFinishGuide = false;
            OnlineTotalTime = 0;
        }

        public void AddCoinCost(double costCount)
        {
            // The cost accumulates here until the next AddCoinProduce folds it into the produced
            // total.
            CoinCostTotal += costCount;
            GameEntry.Event.Fire(this, UIEvent.RefreshCoinProduce);
            GameEntry.Model.GetModel<AccountModel>().SaveData(this);
        }

        public void AddCoinProduce(double produceCount)
        {
            CoinProduceTotal += produceCount;

            // Nets any pending cost into the produced total. Example: producing 100 with a pending
            // cost of 30 raises CoinProduceTotal by 100, lowers it by 30, and sets CoinCostTotal
            // back to 0.
            if (CoinCostTotal > 0)
            {
                CoinProduceTotal -= CoinCostTotal;
                CoinCostTotal = 0;
            }

            GameEntry.Event.Fire(this, UIEvent.RefreshCoinProduce);
            GameEntry.Model.GetModel<AccountModel>().SaveData(this);
        }

        public void UpdateCurrentRoleId(int roleId)
        {
            CurrentRoleId = roleId;
            GameEntry.Model.GetModel<AccountModel>().SaveData(this);
        }

        public void AddDiamondProduce(ulong produceCount)
        {
            // RefreshDiamondProduce is the event that TaskLogic_DiamondProduce listens to in order
            // to re-check its threshold.
            DiamondProduceTotal += produceCount;
            GameEntry.Event.Fire(this, UIEvent.RefreshDiamondProduce);
            GameEntry.Model.GetModel<AccountModel>().SaveData(this);
        }
        public void AddDiamondFromShopProduce(ulong produceCount)
        {
            DiamondFromShopProduceTotal += produceCount;
            GameEntry.Event.Fire(this, UIEvent.RefreshDiamondProduce);
            GameEntry.Model.GetModel<AccountModel>().SaveData(this);
        }


        public void AddDiamondCost(ulong costCount)
        {
            // diamond is what remains in the ordinary pool. Example: produced 50, cost 40 and
            // costCount 15 give diamond 10, so DiamondCostTotal rises by 10 to 50 and the other 5
            // is charged to DiamondFromShopCostTotal.
            var diamond = DiamondProduceTotal - DiamondCostTotal;
            if (costCount > diamond)
            {
                DiamondCostTotal += diamond;
                DiamondFromShopCostTotal += costCount - diamond;
            }
            else
            {
                DiamondCostTotal += costCount;
            }

            GameEntry.Event.Fire(this, UIEvent.RefreshDiamondProduce);
            GameEntry.Model.GetModel<AccountModel>().SaveData(this);
        }

        /// <summary>
        /// Copies only the shop-diamond totals and the guide flag from the other instance; every
        /// other field keeps its current value, and nothing is fired or saved.
        /// </summary>
        public void Restore(AccountData ad)
        {
            DiamondFromShopCostTotal = ad.DiamondFromShopCostTotal;
            DiamondFromShopProduceTotal = ad.DiamondFromShopProduceTotal;
            IsFinishGuide = ad.IsFinishGuide;
        }

        public void UpdateDoubleTime(int doubleSpeedTime)
        {
            DoubleSpeedTime = doubleSpeedTime;
            GameEntry.Event.Fire(this, UIEvent.DoubleValidTime);
            GameEntry.Model.GetModel<AccountModel>().SaveData(this);
        }

        public void UpdateGuide(bool isFinish)
        {
            IsFinishGuide = isFinish;
            GameEntry.Model.GetModel<AccountModel>().SaveData(this);

            // GuideFinish fires only on completion, and only after the save has run.
            if (isFinish)
            {
                GameEntry.Event.Fire(this, UIEvent.GuideFinish);
            }
        }

        public void UpdateOnlineTime(long time)
        {
            // time is added to the running total rather than assigned; the OnlineTotalTime event
            // lets TaskLogic_OnlineTime re-check its threshold.
            OnlineTotalTime += time;
            GameEntry.Event.Fire(this, UIEvent.OnlineTotalTime);
            GameEntry.Model.GetModel<AccountModel>().SaveData(this);
        }

        public void UpdateGrowLevel(EGrowLevel growLevel)
        {
            GrowLevel = growLevel;
            // The account Id is passed as event data along with the refresh.
            GameEntry.Event.Fire(this, UIEvent.RefreshRoleGrowLevel, Id);
            GameEntry.Model.GetModel<AccountModel>().SaveData(this);
        }

        public void UpdateBuyLimitGiftTime(int time)
        {
            LastBuyLimitGiftTime = time;
            GameEntry.Model.GetModel<AccountModel>().SaveData(this);
        }

        /// <summary>
        /// Stamps the registration moment with local time.
        /// </summary>
        internal void SetRegisterData()
        {
            RegisterData = DateTime.Now;
        }
    }
}
