/*
 * Loads the role table and answers two searches over it: the default role and the role id at a
 * given sort position. Both scan tableMap in its enumeration order and stop at the first match.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using GameMain.Runtime.Modules;

namespace GameMain.Runtime.Table
{
    public class Role_TableLoader : TableLoader<Tab_Role>
    {
        protected override string GetTableName()
        {
            return "Tables/Role.txt";
        }

        protected override void ParseRow(List<string> values, Dictionary<int, Tab_Role> tableMap)
        {
            base.ParseRow(values, tableMap);

            Tab_Role.ReadTable(values, tableMap);
        }

        //获取默认人物
        public Tab_Role GetDefault()
        {
            Tab_Role defaultRole = null;
            foreach (var item in tableMap)
            {
                // UnlockItems is compared as the exact string "0", not as a parsed number; null
                // comes back when no open row has it.
                if (item.Value.Open == 1 && item.Value.UnlockItems == "0")
                {
                    defaultRole = item.Value;
                    break;
                }
            }
            return defaultRole;
        }

        public int GetRoleId(int sort)
        {
            foreach (var item in tableMap)
            {
                if (item.Value.Sort == sort)
                {
                    return item.Value.Id;
                }
            }
            // 0 is returned when no row has that Sort, so a missing sort looks the same as a role
            // whose id is 0.
            return 0;
        }
    }
}
