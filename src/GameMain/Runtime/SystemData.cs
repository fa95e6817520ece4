/*
 * Saved record of a system owned by a role: role id, sort order, quality level and the ids of its
 * parts. UpdateData loads these from JSON; InitTableData then uses the first part id to fetch the
 * Culture row that supplies the system's name and icon. ClearData resets every field, and
 * AddPartId appends a part id only when it is not already present.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Table;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameMain.Runtime
{
    /// <summary>
    /// The Culture row is not among the saved fields; InitTableData rebuilds it from PartsList.
    /// </summary>
    [Serializable]
    public sealed class SystemData : DataBase<int>
    {
        /// <summary>
        /// Culture row of the first part; it stays null when PartsList is empty, and name and icon
        /// then fall back to 0 and "".
        /// </summary>
        private Tab_Culture m_CultureData;

        public SystemData()
        {
            PartsList = new List<int>();
        }
        /// <summary>
        /// 角色编号
        /// </summary>
        public int RoleId
        {
            get;
            private set;
        }
        /// <summary>
        /// 系统排序ID
        /// </summary>
        public int Sort
        {
            get;
            private set;
        }

        /// <summary>
        /// 成就等级
        /// </summary>
        public EQualityLevel QualityLevel
        {
            get;
            private set;
        }

        /// <summary>
        /// 部件列表
        /// </summary>
        public List<int> PartsList
        {
            get;
            private set;
        }

        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);

            Id              =   jsonData.GetInt("Id");
            RoleId          =   jsonData.GetInt("RoleId");
            Sort            =   jsonData.GetInt("Sort");
            QualityLevel    =   jsonData.GetEnum<EQualityLevel>("QualityLevel");
            PartsList       =   jsonData.GetList<int>("PartsList");
        }

        protected override void InitTableData()
        {
            base.InitTableData();

            // Only the first part decides the row, e.g. parts [12, 15] read Culture row 12.
            if(PartsList.Count > 0)
                m_CultureData = GameEntry.Table.Culture[PartsList[0]];
        }

        protected override void ClearData()
        {
            base.ClearData();

            Id              = 0;
            RoleId          = 0;
            Sort            = 0;
            // Cleared in place, keeping the list made by the constructor.
            PartsList.Clear();
            m_CultureData   = null;
            QualityLevel    = EQualityLevel.None;
        }
        
        /// <summary>
        /// 获取系统名称
        /// </summary>
        public int GetSystemName()
        {
            if(m_CultureData == null)
            {
                return 0;
            }
            return m_CultureData.SystemName;
        }

        /// <summary>
        /// 获取系统图标
        /// </summary>
        public string GetSystemIcon()
        {
            if(m_CultureData == null)
            {
                return "";
            }
            return m_CultureData.SystemIcon;
        }

        public void SetRoleId(int roleId)
        {
            this.RoleId = roleId;
        }
        public void SetSort(int sort)
        {
            this.Sort = sort;
        }
        public void SetQualityLevel(EQualityLevel qualityLevel)
        {
            this.QualityLevel = qualityLevel;
        }
        public void AddPartId(int partId)
        {
            // Duplicates are skipped, so each part id appears once.
            if (PartsList.Contains(partId)) {
                return;
            }
            this.PartsList.Add(partId);
        }
    }
}
