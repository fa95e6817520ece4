/*
 * Wraps the single account record held by the model base and exposes coin and diamond ledgers, the
 * current role id, a double-speed countdown, the guide flag, online time, the growth plan and
 * backup/restore. After each init or update, the first entry of m_data is cached in accountData,
 * and every accessor reads or writes through that cached object. When it is null, getters return
 * zero, false or a default, and mutators return without change; the coin, diamond and role methods
 * log an error first. Balances are never stored but computed as produced minus consumed totals.
 * RefreshCurrentRole also pushes the role into GameModel, which reads the growth level back from
 * this model.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Framework.Runtime.Modules;
using Framework.Runtime;

namespace GameMain.Runtime
{
    /// <summary>
    /// 账号
    /// </summary>
    public class AccountModel : ModelBase<AccountData>
    {
        /// <summary>
        /// Cached first record of m_data; it is null until OnInitData runs or when the loaded data
        /// is empty.
        /// </summary>
        private AccountData accountData;

        public override EModuleType ModuleType
        {
            get
            {
                return EModuleType.Account;
            }
        }

        #region base
        protected override void OnInitData(string jsonStr)
        {
            base.OnInitData(jsonStr);
            // Cleared before scanning, so an empty m_data leaves the cache null instead of holding
            // a record from an earlier load.
            this.accountData = null;
            // Only the first entry is taken and the loop breaks after one, so the model is treated
            // as holding a single account record.
            foreach(var data in this.m_data) {
                this.accountData = data.Value;
                break;
            }
        }
        protected override void OnUpdateData(string jsonStr)
        {
            base.OnUpdateData(jsonStr);
            // Unlike OnInitData, the cache is not cleared first, so an update that leaves m_data
            // empty keeps the previous object.
            foreach (var data in this.m_data)
            {
                this.accountData = data.Value;
                break;
            }
        }
        #endregion

        public AccountData GetAccountData()
        {
            return accountData;
        }
        public void SaveData()
        {
            // Hands the cached record to the base SaveData overload that takes a record; while
            // accountData is null, null is what gets passed on.
            SaveData(accountData);
        }

        /// <summary>
        /// 获取当前角色id
        /// </summary>
        public int GetCurrentRoleId()
        {
            if (accountData == null)
            {
                GameEntry.Logger.Error("账号数据为空");
                // Zero is the no-record result, so callers can only tell a missing account from a
                // role id of 0 by the logged error.
                return 0;
            }
            return accountData.CurrentRoleId;
        }

        /// <summary>
        /// 增加金币产出
        /// </summary>
        /// <param name="count"></param>
        public void AddCoinProduce(double count)
        {
            if(accountData == null)
            {
                GameEntry.Logger.Error("账号数据为空");
                return;
            }
            accountData.AddCoinProduce(count);
        }

        /// <summary>
        /// 增加金币消耗
        /// </summary>
        /// <param name="count"></param>
        public void AddCoinCost(double count)
        {
            if(accountData == null)
            {
                GameEntry.Logger.Error("账号数据为空");
                return;
            }
            accountData.AddCoinCost(count);
        }

        /// <summary>
        /// 角色切换后的刷新
        /// </summary>
        public void RefreshCurrentRole(RoleData roleData)
        {
            if (accountData == null)
            {
                GameEntry.Logger.Error("账号数据为空");
                return;
            }
            // The role goes to GameModel first, which reads the growth level back from this model;
            // then the stored current-role id becomes roleData.Id, so roleData must not be null.
            GameEntry.Model.GetModel<GameModel>().SetCurrentRole(roleData);
            accountData.UpdateCurrentRoleId(roleData.Id);
        }

        /// <summary>
        /// 增加钻石产出
        /// </summary>
        /// <param name="count"></param>
        public void AddDiamondProduce(ulong count)
        {
            if (accountData == null)
            {
                GameEntry.Logger.Error("账号数据为空");
                return;
            }
            accountData.AddDiamondProduce(count);
        }

        /// <summary>
        /// Shop diamonds have their own produced total, kept apart from AddDiamondProduce, and both
        /// totals count toward GetCurrentDiamond.
        /// </summary>
        public void AddDiamondFromShopProduce(ulong add)
        {
            if (accountData == null)
            {
                GameEntry.Logger.Error("账号数据为空");
                return;
            }
            accountData.AddDiamondFromShopProduce(add);
        }
        /// <summary>
        /// 增加钻石消耗
        /// </summary>
        /// <param name="count"></param>
        public void AddDiamondCost(ulong count)
        {
            if (accountData == null)
            {
                GameEntry.Logger.Error("账号数据为空");
                return;
            }
            accountData.AddDiamondCost(count);
        }



        /// <summary>
        /// 获取金币产量
        /// </summary>
        public double GetCoinProduce()
        {
            if (accountData == null)
            {
                GameEntry.Logger.Error("账号数据为空");
                return 0;
            }
            return accountData.CoinProduceTotal;
        }
        /// <summary>
        /// 获取剩余金币数量
        /// </summary>
        public double GetCurrentCoin()
        {
            if (accountData == null)
            {
                GameEntry.Logger.Error("账号数据为空");
                return 0;
            }
            // Coin balance is produced minus spent, e.g. 1500 produced and 400 spent gives 1100.
            return accountData.CoinProduceTotal - accountData.CoinCostTotal;
        }
        /// <summary>
        /// 获取当前钻石
        /// </summary>
        public ulong GetCurrentDiamond()
        {
            if (accountData == null)
            {
                GameEntry.Logger.Error("账号数据为空");
                return 0;
            }
            // Combines two ulong ledgers as (normal produced − normal spent) + (shop produced −
            // shop spent), e.g. 50 − 20 + 30 − 10 = 50.
            return (accountData.DiamondProduceTotal - accountData.DiamondCostTotal + accountData.DiamondFromShopProduceTotal - accountData.DiamondFromShopCostTotal);
        }
        /// <summary>
        /// 获取剩余金币数量
        /// </summary>
        public string GetCurrentCoinStr()
        {
            double currentCoin = GetCurrentCoin();
            return Utility.Common.FormatNumber(currentCoin);
        }
        /// <summary>
        /// 获取剩余钻石数量
        /// </summary>
        public string GetCurrentDiamondStr()
        {
            // Diamonds are shown with plain ToString, without the FormatNumber display used for
            // coins.
            return GetCurrentDiamond().ToString();
        }

        #region Double Speed
        /// <summary>
        /// 获取双倍速状态
        /// </summary>
        public bool IsDoubleSpeed()
        {
            if (accountData==null)
            {
                return false;
            }
            // Any positive remaining count means double speed is on; zero means off.
            if (accountData.DoubleSpeedTime > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 减少双倍时间
        /// </summary>
        public void SubDoubleSpeed()
        {
            if (accountData==null)
            {
                return;
            }
            // Counts down by one per call and clamps at zero, e.g. 1 becomes 0 and 0 stays 0; the
            // tick rate depends on how often callers invoke it.
            int subtime = accountData.DoubleSpeedTime - 1;
            if (subtime< 0)
            {
                subtime = 0;
            }
            accountData.UpdateDoubleTime(subtime);
        }
        /// <summary>
        /// 获取双倍剩余时间
        /// </summary>
        public int GetDoubleSpeedTime()
        {
            if (accountData == null)
            {
                return 0;
            }
            return accountData.DoubleSpeedTime;
        }
        /// <summary>
        /// 增加加倍时间
        /// </summary>
        public void AddDoubleSpeedTime(int time)
        {
            if (accountData==null)
            {
                return;
            }
            // Adds to what remains, e.g. 30 remaining plus 60 gives 90.
            int totaltime= accountData.DoubleSpeedTime + time;
            accountData.UpdateDoubleTime(totaltime);
        }
        #endregion

        #region 新手引导
        public void UpdateGuide(bool isFinish)
        {
            // Ignored without a record and without logging, unlike the coin and diamond methods.
            if(accountData != null)
                accountData.UpdateGuide(isFinish);
        }
        #endregion

        #region  总计在线时间
        public void UpdateOnlineTotalTime(long time)
        {
            // Passes the value to AccountData.UpdateOnlineTime; nothing happens without a record.
            if(accountData != null)
                accountData.UpdateOnlineTime(time);
        }
        public long GetOnlineTotalTime()
        {
            if(accountData != null)
                return accountData.OnlineTotalTime;
            return 0;
        }
        #endregion
        #region 恢复到初始状态
        /// <summary>
        /// For a Reset backup, the guide flag is cleared on the live cached object before
        /// serialising, so both the snapshot and the in-memory record start with the guide
        /// unfinished.
        /// </summary>
        public override string GetBackup(EBackupType eType)
        {
            if (eType== EBackupType.Reset)
            {
                accountData.SetGuide(false);
            }
            var json = Utility.JsonUtils.ToJson(accountData);
            return json;
        }
        public override void RestoreFromBackup(string jsonStr)
        {
            // The base restore runs first; then the JSON is parsed into a pooled AccountData and
            // copied into the existing cached object with Restore, so the same instance stays in
            // accountData.
            base.RestoreFromBackup(jsonStr);
            var backupAccountData = ReferencePool.Acquire<AccountData>();
            backupAccountData.Update(JsonConvert.DeserializeObject<JObject>(jsonStr));

            if (accountData != null)
            {
                accountData.Restore(backupAccountData);
            }
        }


        #endregion
        #region 成长计划
        /// <summary>
        /// 更新目前领取的成长计划
        /// </summary>
        public void UpdateGrowLevel(EGrowLevel growLevel)
        {
            if (accountData != null) {
                accountData.UpdateGrowLevel(growLevel);
            }
        }

        /// <summary>
        /// 获取成长计划
        /// </summary>
        public EGrowLevel GetGrowLevel()
        {
            if(accountData != null) {
                return accountData.GrowLevel;
            }
            // EGrowLevel.Ten is the fallback when no account record exists.
            return EGrowLevel.Ten;
        }
        #endregion
    }
}
