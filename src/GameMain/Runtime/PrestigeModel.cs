/*
 * Tracks prestige: each PrestigeData holds the value earned by one restart, and the total is 1
 * plus all of them. GetPrestigeValueThisTime works out what a restart now would earn from the
 * unlocked parts of every role. A Restart backup appends that value as a new record, then
 * serializes all records as an array of JSON strings. RestoreFromBackup feeds each string back
 * through the model manager.
 */
using Framework;
using Framework.Runtime;
using Framework.Runtime.Modules;
using UnityEngine;

namespace GameMain.Runtime
{
    public class PrestigeModel : ModelBase<PrestigeData>
    {
        /// <summary>
        /// Cached total; -1 means not yet computed, and it is set back to -1 whenever data is
        /// loaded.
        /// </summary>
        double value = -1;
        public PrestigeModel() { }

        public override EModuleType ModuleType => EModuleType.Prestige;

        protected override void OnInitData(string jsonStr)
        {
            base.OnInitData(jsonStr);
            value = -1d;
        }

        /// <summary>
        /// 获取当前声望值
        /// </summary>
        public double GetPrestigeValueThisTime()
        {
            double v = 0;

            RoleModel roleM = GameEntry.Model.GetModel<RoleModel>();
            PartsModel partsM = GameEntry.Model.GetModel<PartsModel>();
            var roles = roleM.GetAll();
            int i = 0;
            // Roles are taken in GetAll order. Only the first uses the tiered rule; each later
            // role earns for every unlocked part beyond the Culture table's first-unlock count.
            roles.ForEach(r =>
            {
                var list = partsM.GetUnlockPartsByRoleId(r.Id);
                if (i > 0)
                {
                    int unlockFirstCount = GameEntry.Table.Culture.GetPartCountUnlockFirst(r.Id);
                    // For example, 7 unlocked parts with a first-unlock count of 4 give 3 ×
                    // PrestigeValueBaseEveryPart1, and fewer parts than the count give 0.
                    v += (Mathf.Max(list.Count - unlockFirstCount, 0) * DefaultConfig.PrestigeValueBaseEveryPart1);
                }
                else
                {
                    // Parts with an index below PrestigeFilterNum earn nothing, those below
                    // PrestigeFilterNum1 earn PrestigeValueBaseEveryPart, and the rest earn
                    // PrestigeValueBaseEveryPart1.
                    for (int j = 0; j < list.Count; j++)
                    {
                        if (j < DefaultConfig.PrestigeFilterNum)
                            continue;
                        if (j < DefaultConfig.PrestigeFilterNum1)
                            v += DefaultConfig.PrestigeValueBaseEveryPart;
                        else
                            v += DefaultConfig.PrestigeValueBaseEveryPart1;
                    }
                }
                i++;
            });

            return v;
        }

        public int GetPrestigeCountEver()
        {
            return m_data.Count;
        }

        public double GetPrestigeValueTotal()
        {
            // A cached value below 1 triggers a recount that starts at 1, so with no records the
            // total is 1.
            if (value < 1)
            {
                value = 1f;
                foreach (var data in m_data.Values)
                {
                    value += data.value;
                }
            }
            return value;
        }

        public override string GetBackup(EBackupType eType)
        {
            if(eType == EBackupType.Restart)
            {
                var data = ReferencePool.Acquire<PrestigeData>();
                var value = GetPrestigeValueThisTime();
                data.SetValue(value);
                // The new record's id is the current count; with 2 records it gets id 2.
                data.SetId(m_data.Count);
                Add(data);
                var strList = new string[m_data.Count];
                var i = 0;
                foreach(var d in m_data.Values)
                {
                    var jsonStr = Utility.JsonUtils.ToJson(d);
                    strList[i++] = jsonStr;
                }
                var result = Utility.JsonUtils.ToJson(strList);
                return result;
            }
            // Other backup types use the base behaviour.
            return base.GetBackup(eType);
        }
        public override void RestoreFromBackup(string jsonStr)
        {
            base.RestoreFromBackup(jsonStr);
            var datas = Utility.JsonUtils.ToObject<string[]>(jsonStr);
            if (datas != null && datas.Length>0)
            {
                for(var i = 0; i < datas.Length; i++)
                {
                    var data = datas[i];
                    GameEntry.Model.UpdateModelData(ModuleType, data);
                }
            }
        }
    }
}
