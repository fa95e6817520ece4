/*
 * Loads skill effect rows, each tied to a skill through Type and to a level, and reads them either
 * as one level's row or as a combined multiplier.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using UnityEngine;

namespace GameMain.Runtime.Table
{
    public class SkillEffect_TableLoader : TableLoader<Tab_SkillEffect>
    {
        protected override string GetTableName()
        {
            return "Tables/SkillEffect.txt";
        }

        protected override void ParseRow(List<string> values, Dictionary<int, Tab_SkillEffect> tableMap)
        {
            base.ParseRow(values, tableMap);

            Tab_SkillEffect.ReadTable(values, tableMap);
        }

        //等级TableSkillEffect
        public Tab_SkillEffect GetSkillEffect(int skillId, int level)
        {
            foreach (var item in tableMap)
            {
                if (item.Value.Type == skillId && item.Value.Level == level)
                {
                    return item.Value;
                }
            }
            return null;
        }

        public double GetPartSkillBuffer(SkillData skillData)
        {
            double result = 1;
            foreach (var item in tableMap)
            {
                // Every row of the skill at or below the current level adds a factor, so effects
                // compound: effects a and b at levels 1 and 2 with CurrentLevel 2 give (1 + a/R)(1
                // + b/R), R being Constant.SkillBufferRatio. With no matching rows the result
                // stays 1.
                if (item.Value.Type == skillData.Id && item.Value.Level <= skillData.CurrentLevel)
                {
                    result *= (1d + item.Value.Effect / Constant.SkillBufferRatio);
                }
            }
            return result;
        }
    }
}
