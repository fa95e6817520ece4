/*
 * Creates initial skill records from the Skill table, either the shared skills or those of one
 * role. Each table row becomes a locked level-0 SkillData. The record is serialized and passed to
 * the Skill model through UpdateModelData.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Table;
using System.Collections.Generic;
using Utility;

namespace GameMain.Runtime.Modules.Control.Skill
{
    /// <summary>
    /// 技能创建控制器
    /// </summary>
    public class SkillCreateControl : ControlBase
    {
        public SkillCreateControl()
        {
        }

        public void CreateCommonSkill()
        {
            var commonSkill = GameEntry.Table.Skill.GetCommonSkill();
            CreateSkillData(commonSkill);
        }

        /// <summary>
        /// 创建角色拥有的技能
        /// </summary>
        public void CreateSkillByRoleId(int roleId)
        {
            var skills = GameEntry.Table.Skill.GetSkillsByRoleId(roleId);
            CreateSkillData(skills);
        }


        /// <summary>
        /// Each table skill becomes a locked record at level 0. An empty list stores nothing.
        /// </summary>
        private void CreateSkillData(List<Tab_Skill> skills)
        {
            var list = new List<SkillData>();
            foreach (var skill in skills)
            {
                var skillData = new SkillData();
                skillData.SetId(skill.Id);
                skillData.SetCurrentLevel(0);
                skillData.SetIsLock(true);
                list.Add(skillData);
            }

            foreach (var skillData in list)
            {
                var json = JsonUtils.ToJson(skillData);
                // The record goes back to the pool once serialized, since only the JSON string is
                // passed on.
                ReferencePool.Release(skillData);
                GameEntry.Model.UpdateModelData(EModuleType.Skill, json);
            }
        }
    }
}
