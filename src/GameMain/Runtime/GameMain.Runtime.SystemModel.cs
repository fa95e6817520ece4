/*
 * Looks up system records by role and quality, and resolves a system's part ids into sorted
 * PartsData from PartsModel.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime.Modules;

namespace GameMain.Runtime
{
    public class  SystemModel:ModelBase<SystemData>
    {
        public SystemModel() : base()
        {
        }

        public override EModuleType ModuleType => EModuleType.System;

        public List<int> GetSystemIdsByRoleId(int roleId,EQualityLevel qualityLevel)
        {
            List<int> list = new List<int>();
            foreach (KeyValuePair<int, SystemData> kv in m_data)
            {
                // Both role id and quality must match; order follows dictionary enumeration.
                if (kv.Value.RoleId == roleId && kv.Value.QualityLevel == qualityLevel)
                {
                    list.Add(kv.Value.Id);
                }
            }
            return list;
        }

        /// <summary>
        /// An unknown system gives an empty list. Part ids with no PartsData are skipped, and the
        /// rest are sorted by GetSort ascending.
        /// </summary>
        public List<PartsData> GetParts(int systemId)
        {
            List<PartsData> list = new List<PartsData>();
            SystemData systemData = Get(systemId);
            if(systemData== null)
            {
                return list;
            }
            foreach(int id in systemData.PartsList)
            {
                PartsData data = GameEntry.Model.GetModel<PartsModel>().Get(id);
                if (data == null)
                {
                    continue;
                }
                list.Add(data);
            }
            list.Sort((dataL, dataR) => 
            { 
                return dataL.GetSort().CompareTo(dataR.GetSort()); 
            });
            return list;
        }
    }
}
