/*
 * Queries the player's skills on top of the role and parts models. OnInit caches RoleModel and
 * PartsModel and enters SkillAttrControl; OnDeInit exits it. The query methods give skill lists
 * for a role, a skill by type, and the combined multiplier of a role part's skills.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime.Modules;
using Framework.Runtime;
using GameMain.Runtime.Modules.Control.Skill;

namespace GameMain.Runtime
{
    public class SkillModel : ModelBase<SkillData>
    {
        private RoleModel m_RoleModel;
        private PartsModel m_PartModel;
        public SkillModel():base()
        {
        }

        public override EModuleType ModuleType => EModuleType.Skill;

        protected override void OnInit()
        {
            base.OnInit();
            m_RoleModel = GameEntry.Model.GetModel<RoleModel>();
            m_PartModel = GameEntry.Model.GetModel<PartsModel>();
            GameEntry.Control.GetControl<SkillAttrControl>().Enter();
        }
        protected override void OnDeInit()
        {
            base.OnDeInit();
            GameEntry.Control.GetControl<SkillAttrControl>().Exit();
        }
        /// <summary>
        /// A skill with role id 0 is always listed, even at full level. Other full-level skills are
        /// skipped. A role skill is kept only if it is unlocked and its part's QualityLevel equals
        /// the role's. The result is sorted by Id ascending.
        /// </summary>
        public List<SkillData> GetSkillsByRoleId(int roleId)
        {
            PartsData partsData=null;
            RoleData data = m_RoleModel.Get(roleId);
            List<SkillData> list = new List<SkillData>();
            foreach (KeyValuePair<int, SkillData> kv in m_data)
            {
                if (kv.Value.GetRoleId() == 0)
                {
                    list.Add(kv.Value);
                    continue;
                }
                if (kv.Value.IsFullLevel())
                {
                    continue;
                }
                if (kv.Value.GetRoleId() == roleId && !kv.Value.IsLock)
                {
                    partsData = m_PartModel.Get(kv.Value.PartId);
                    if (partsData.QualityLevel == data.QualityLevel)
                    {
                        list.Add(kv.Value);
                    }
                }
            }
            list.Sort((dataL, dataR) => { return dataL.Id.CompareTo(dataR.Id); });
            return list;
        }

        /// <summary>
        /// Returns the first match in dictionary enumeration order, or null.
        /// </summary>
        public SkillData GetSkillData(ESkillType skillType)
        {
            foreach (var item in m_data)
            {
                if (item.Value.GetSkillType() == skillType)
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Multiplies the buffers of all skills matching both ids, starting from 1. Skills giving
        /// 1.2 and 1.5 yield 1.8, and no match yields 1.
        /// </summary>
        public double GetPartSkillBuffer(int roleId, int partId)
        {
            double buffer = 1;
            foreach (var kv in m_data)
            {
                if (kv.Value.GetRoleId() == roleId && kv.Value.PartId == partId) 
                {
                    buffer *= GameEntry.Table.SkillEffect.GetPartSkillBuffer(kv.Value);                   
                }
            }
            return buffer;
        }

    }
}
