/*
 * Save record for one refit entry: how many purchases have been made toward it and its status,
 * joined at load with its Tab_Remould row. AddBuyCount counts purchases. Once they reach the row's
 * NeedCount, the status becomes Unload, UI and production-speed events fire, and the record is
 * saved through RefitModel.
 */
using System;
using Framework.Runtime.Modules;
using GameMain.Runtime.Table;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameMain.Runtime
{
    [Serializable]
    public sealed class RefitData : DataBase<int>
    {
        public ERefitStatus RefitStatus { get; private set; }
        public int Current { get; private set; }

        private Tab_Remould m_TabRemould;

        public RefitData()
        {
            Id = 0;
            Current = 0;
            RefitStatus = ERefitStatus.Lock;
        }

        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);
            Id = jsonData.GetInt("Id");
            Current = jsonData.GetInt("Current");
            RefitStatus = jsonData.GetEnum<ERefitStatus>("RefitStatus");
        }

        protected override void InitTableData()
        {
            base.InitTableData();
            // While no row matches this Id, the getters return their default values.
            m_TabRemould = GameEntry.Table.Remould[Id];
            if (m_TabRemould == null)
            {
                return;
            }
        }

        protected override void ClearData()
        {
            base.ClearData();
            Id = 0;
            Current = 0;
            RefitStatus = ERefitStatus.Lock;
            m_TabRemould = null;
        }

        public void SetStatus(ERefitStatus status)
        {
            RefitStatus = status;
        }

        public int GetPartId()
        {
            if (m_TabRemould == null)
            {
                return 0;
            }

            return m_TabRemould.PartId;
        }

        public int GetRoleId()
        {
            if (m_TabRemould == null)
            {
                return 0;
            }

            return m_TabRemould.RoleId;
        }

        public int GetName()
        {
            if (m_TabRemould == null)
            {
                return 0;
            }

            return m_TabRemould.Name;
        }

        /// <summary>
        /// 配件中文名
        /// </summary>
        public int GetName2()
        {
            if (m_TabRemould == null)
            {
                return 0;
            }

            return m_TabRemould.Name2;
        }

        public float GetProgress()
        {
            if (m_TabRemould == null)
            {
                return 0;
            }

            // Example: 3 purchases toward a NeedCount of 5 give 0.6.
            return Current / (float) m_TabRemould.NeedCount;
        }

        /// <summary>
        /// Never returns less than 1, whether the row is missing or its NeedCount is 0 or negative.
        /// </summary>
        public int GetNeedCount()
        {
            if (m_TabRemould == null)
            {
                return 1;
            }

            if (m_TabRemould.NeedCount <= 0)
            {
                return 1;
            }

            return m_TabRemould.NeedCount;
        }

        public Tab_Remould GetTableData()
        {
            return m_TabRemould;
        }

        public double GetProduce()
        {
            if (m_TabRemould == null)
            {
                return 0;
            }

            return m_TabRemould.Procedure;
        }

        /// <summary>
        /// Requires a loaded row, since NeedCount is read without a null check. Example: with
        /// NeedCount 3 the third call switches the status to Unload; later calls also land in that
        /// branch and fire the status events again.
        /// </summary>
        public void AddBuyCount()
        {
            Current++;
            if (Current >= m_TabRemould.NeedCount)
            {
                RefitStatus = ERefitStatus.Unload;
                GameEntry.Event.FireNow(this, UIEvent.RefitStatus, Id);
                GameEntry.Event.Fire(this, EventID.UpdateCoinProduceSpeed);
            }

            // RefitBuyCount fires on every call, after any status change, and the record is saved
            // last.
            GameEntry.Event.FireNow(this, UIEvent.RefitBuyCount, Id);
            GameEntry.Model.GetModel<RefitModel>().SaveData(this);
        }

        /// <summary>
        /// Unlike SetStatus, which only assigns, this also notifies the UI at once and saves.
        /// </summary>
        public void RefreshRefitStatus(ERefitStatus status)
        {
            RefitStatus = status;
            GameEntry.Event.FireNow(this, UIEvent.RefitStatus, Id);
            GameEntry.Model.GetModel<RefitModel>().SaveData(this);
        }
    }
}
