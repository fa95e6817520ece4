/*
 * Builds the starting part and system records for one role from the culture table and writes them
 * into the model as JSON. Each table row becomes a pooled PartsData, and rows that share a system
 * number are grouped into one pooled SystemData that collects their part ids. All parts are
 * written first, then all systems, and only after that are the pooled objects released.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Control;
using GameMain.Runtime.Table;
using Utility;

namespace GameMain.Runtime.Modules.Control.Part
{
    public class PartCreateControl : ControlBase
    {
        /// <summary>
        /// Returns false and writes nothing when the role has no culture rows; otherwise returns
        /// true.
        /// </summary>
        public bool CreatePartsByRoleId(int roleId)
        {
            List<Tab_Culture> partList = GameEntry.Table.Culture.GetPartsByRoleId(roleId);
            if (partList.Count < 1)
            {
                GameEntry.Logger.Error("角色Id:{0} 部件信息为空", roleId);
                return false;
            }

            // Systems numbered up to this Define value (entry 15) get quality One; later systems
            // get quality Two.
            int lastQualityOneSystem = GameEntry.Table.Define.GetInt(15);
            
            List<PartsData> newPartList = new List<PartsData>();
            Dictionary<int, SystemData> dictSystem = new Dictionary<int, SystemData>();

            foreach (Tab_Culture p in partList)
            {
                // Joins role and system into one id, e.g. role 3 with system 7 gives 307, so
                // systems of different roles stay apart while system numbers stay below 100.
                int system = roleId * 100 + p.System;
                PartsData pd = ReferencePool.Acquire<PartsData>();
                pd.SetId(p.Id);
                pd.SetRoleId(roleId);
                pd.SetSystemId(system);
                pd.SetCurrentLevel(0);
                if (p.System <= lastQualityOneSystem)
                {
                    pd.SetQualityLevel(EQualityLevel.One);
                }
                else
                {
                    pd.SetQualityLevel(EQualityLevel.Two);
                }
                
                SystemData systemData = null;
                if (!dictSystem.TryGetValue(system, out systemData))
                {
                    systemData = ReferencePool.Acquire<SystemData>();
                    systemData.SetId(system);
                    systemData.SetRoleId(roleId);
                    systemData.SetSort(p.System);
                    // A system's quality comes from the first part seen for it; later parts in the
                    // same system do not change it.
                    systemData.SetQualityLevel(pd.QualityLevel);
                    dictSystem.Add(system, systemData);
                }
                systemData.AddPartId(p.Id);

                // An empty or "0" unlock value means the part starts unlocked.
                if (string.IsNullOrEmpty(p.PartUnlock) || p.PartUnlock == "0")
                {
                    pd.SetIsLock(false);
                }
                else
                {
                    pd.SetIsLock(true);
                }
                
                newPartList.Add(pd);
            }

            foreach(PartsData p in newPartList)
            {
                string json = JsonUtils.ToJson(p);
                GameEntry.Model.UpdateModelData(EModuleType.Parts, json);
            }

            foreach (KeyValuePair<int, SystemData> kv in dictSystem)
            {
                string json = JsonUtils.ToJson(kv.Value);
                GameEntry.Model.UpdateModelData(EModuleType.System, json);
            }
            
            // Release comes only after every object has been serialised, since the pool may hand a
            // released object out again.
            foreach (PartsData p in newPartList)
            {
                ReferencePool.Release(p);
            }

            foreach (KeyValuePair<int, SystemData> kv in dictSystem)
            {
                ReferencePool.Release(kv.Value);
            }
            
            return true;
        }
    }
}
