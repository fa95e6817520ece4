/*
 * Loads the sound table from Tables/Sound.txt into tableMap through Tab_Sound.ReadTable and adds
 * no lookups of its own.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using UnityEngine;

namespace GameMain.Runtime.Table
{
    public class Sound_TableLoader : TableLoader<Tab_Sound>
    {
        protected override string GetTableName()
        {
            return "Tables/Sound.txt";
        }

        protected override void ParseRow(List<string> values, Dictionary<int, Tab_Sound> tableMap)
        {
            base.ParseRow(values, tableMap);

            Tab_Sound.ReadTable(values, tableMap);
        }

    }
}
