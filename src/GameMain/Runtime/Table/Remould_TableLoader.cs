/*
 * Loads the remould table and filters its rows by role.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using UnityEngine;

namespace GameMain.Runtime.Table
{
    public class Remould_TableLoader : TableLoader<Tab_Remould>
    {
        protected override string GetTableName()
        {
            return "Tables/Remould.txt";
        }

        protected override void ParseRow(List<string> values, Dictionary<int, Tab_Remould> tableMap)
        {
            base.ParseRow(values, tableMap);

            Tab_Remould.ReadTable(values, tableMap);
        }

        //根据人物id获取替换方块
        public List<Tab_Remould> GetRefitsByRoleId(int roleId)
        {
            // Collects every row whose RoleId matches, in the dictionary's enumeration order; an
            // unknown role yields an empty list, never null, and a new list is built on each call.
            List<Tab_Remould> list = new List<Tab_Remould>();

            foreach (var item in tableMap)
            {
                if (item.Value.RoleId == roleId)
                {
                    list.Add(item.Value);
                }
            }
            return list;
        }
    }
}
