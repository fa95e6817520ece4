/*
 * Answers queries over part records, each tied to a role and a quality level, and enters
 * PartAttrControl on init and exits it on deinit. The filters differ. One total sums GetMaxLevel
 * for one exact quality. The list queries take every quality up to a given level. The unlocked
 * queries leave out locked parts.
 */
using Framework;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Control;
using System.Collections.Generic;

namespace GameMain.Runtime
{
    public class PartsModel : ModelBase<PartsData>
    {
        public PartsModel() { }

        public override EModuleType ModuleType => EModuleType.Parts;

        protected override void OnInit()
        {
            base.OnInit();
            GameEntry.Control.GetControl<PartAttrControl>().Enter();
        }
        protected override void OnDeInit()
        {
            base.OnDeInit();
            GameEntry.Control.GetControl<PartAttrControl>().Exit();
        }
        /// <summary>
        /// Sums GetMaxLevel, not CurrentLevel, over parts of exactly this quality; it is 0 when
        /// none match.
        /// </summary>
        public int GetTotalLevel(int roleId,EQualityLevel qualityLevel)
        {
            int totalLevel = 0;
            foreach (var kv in m_data)
            {
                if(kv.Value.RoleId == roleId && kv.Value.QualityLevel == qualityLevel)
                {
                    totalLevel += kv.Value.GetMaxLevel();
                }
            }
            return totalLevel;
        }
        /// <summary>
        /// Includes parts of the given quality and every lower one, locked or not, in m_data
        /// enumeration order.
        /// </summary>
        public List<PartsData> GetPartsByRoleId(int roleId, EQualityLevel qualityLevel)
        {
            List<PartsData> list = new List<PartsData>();
            foreach (var kv in m_data)
            {
                if (kv.Value.RoleId == roleId && kv.Value.QualityLevel <= qualityLevel)
                {
                    list.Add(kv.Value);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取某个角色所有解锁的部件
        /// </summary>
        /// <param name="roleId">机器人id</param>
        public List<PartsData> GetUnlockPartsByRoleId(int roleId)
        {
            // The role's current QualityLevel is the upper bound, so an unknown role gives an
            // empty list.
            var result = new List<PartsData>();
            RoleData role = GameEntry.Model.GetModel<RoleModel>().Get(roleId);
            if (role == null)
            {
                return result;
            }
            foreach (var kv in m_data)
            {
                if (kv.Value.RoleId == roleId &&
                    kv.Value.IsLock == false &&
                    kv.Value.QualityLevel <= role.QualityLevel)
                    result.Add(kv.Value);
            }
            return result;
        }

        /// <summary>
        /// 获取所有部件的总等级（解锁的部件）
        /// </summary>
        public long GetTotalLevel()
        {
            // Sums CurrentLevel of unlocked parts over all roles into a long.
            long totalLevel = 0;
            foreach (var kv in m_data)
            {
                if (kv.Value.IsLock == false)
                {
                    totalLevel += kv.Value.CurrentLevel;
                }
            }
            return totalLevel;
        }
    }
}
