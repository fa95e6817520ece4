/*
 * Holds runtime game values: the current role, coin output speed, growth level, click output and
 * background run times, with no data parsed in this class. Growth level is mirrored with
 * AccountModel: SetCurrentRole reads it from the account, and RefreshRoleGrowLevel writes it back
 * there. RefreshCoinProduceSpeed is the speed setter that also fires the UI refresh event.
 */
using System;
using Framework.Runtime.Modules;
using Framework.Runtime;

namespace GameMain.Runtime
{
    //财富配置
    public class GameModel : ModelBase
    {
        #region property

        public override EModuleType ModuleType
        {
            get
            {
                return EModuleType.Game;
            }
        }

        public RoleData CurrentRole
        {
            get;
            private set;
        }


        /// <summary>
        /// 金币产出速度
        /// </summary>
        public ulong CoinProduceSpeed
        {
            get;
            private set;
        }
        /// <summary>
        /// 成长等级
        /// </summary>
        public EGrowLevel GrowLevel
        {
            get;
            private set;
        }

        /// <summary>
        /// 点击产出
        /// </summary>
        public ulong ClickCoinProduce
        {
            get;
            private set;
        }

        #region record

        /// <summary>
        /// 后台运行开始时间
        /// </summary>
        public DateTime BackgroundRunStartTime
        {
            get;
            private set;
        }

        /// <summary>
        /// 后台运行结束时间
        /// </summary>
        public DateTime BackgroundRunEndTime
        {
            get;
            private set;
        }

        #endregion
        #endregion

        #region function

        /// <summary>
        /// 设置速度
        /// </summary>
        /// <param name="value"></param>
        public void SetCoinProduceSpeed(int value)
        {
            // Casts the int to ulong; unlike RefreshCoinProduceSpeed, this fires no event.
            this.CoinProduceSpeed = (ulong)value;
        }

        /// <summary>
        /// 获取金币产出速度字符串
        /// </summary>
        public string GetCoinProduceSpeedStr()
        {
            // The ulong speed is converted to decimal before formatting.
            return Utility.Common.FormatNumber((decimal)CoinProduceSpeed);
        }

        public void SetCurrentRole(RoleData roleData) {
            this.CurrentRole = roleData;
            // Growth level is re-read from AccountModel on every role change.
            this.GrowLevel = GameEntry.Model.GetModel<AccountModel>().GetGrowLevel();
        }
        /// <summary>
        /// 刷新金币产出速度
        /// </summary>
        /// <param name="value"></param>
        public void RefreshCoinProduceSpeed(ulong value)
        {
            this.CoinProduceSpeed = value;
            GameEntry.Event.Fire(this, UIEvent.RefreshCoinProduceSpeed);
        }

        public void RefreshRoleGrowLevel(EGrowLevel growLevel)
        {
            this.GrowLevel = growLevel;
            // Updates the local value and also stores it in the account record, which the next
            // SetCurrentRole reads.
            GameEntry.Model.GetModel<AccountModel>().UpdateGrowLevel(growLevel);
        }

        public void RefreshClickCoinProduce(ulong produce)
        {
            // Only stores the value; no event is fired.
            this.ClickCoinProduce = produce;
        }
        #endregion
    }
}
