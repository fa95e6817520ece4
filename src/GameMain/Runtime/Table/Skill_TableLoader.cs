/*
 * Loads the skill table and offers two filters over it, each returning a new list in the
 * dictionary's enumeration order, empty rather than null when nothing matches.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Skill_TableLoader : TableLoader<Tab_Skill>
    {
        protected override string GetTableName()
        {
            return "Tables/Skill.txt";
        }

        protected override void ParseRow(List<string> values, Dictionary<int, Tab_Skill> tableMap)
        {
            base.ParseRow(values, tableMap);

            Tab_Skill.ReadTable(values, tableMap);
        }

        //人物公用技能
        public List<Tab_Skill> GetCommonSkill()
        {
            List<Tab_Skill> tempList = new List<Tab_Skill>();
            foreach (var item in tableMap)
            {
                // The shared set is every row whose Type is below 4, whatever its Role.
                if (item.Value.Type < 4)
                {
                    tempList.Add(item.Value);
                }
            }
            return tempList;
        }

        //根据人物Id获取技能
        public List<Tab_Skill> GetSkillsByRoleId(int roleId)
        {
            List<Tab_Skill> tempList = new List<Tab_Skill>();
            foreach (var item in tableMap)
            {
                // Matches on the Role column only, so a row of Type below 4 that carries this role
                // also appears in GetCommonSkill.
                if (item.Value.Role == roleId)
                {
                    tempList.Add(item.Value);
                }
            }
            return tempList;
        }
    }
}
