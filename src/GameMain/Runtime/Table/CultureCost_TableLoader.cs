/*
 * Loads the CultureCost table and computes a part's cost at a given level as a quadratic in that
 * level.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
	/// <summary>
	/// 文化
	/// </summary> 
	public class CultureCost_TableLoader : TableLoader<Tab_CultureCost>
	{
		protected override string GetTableName()
		{
            return "Tables/CultureCost.txt";
        }

		protected override void ParseRow(List<string> values, Dictionary<int, Tab_CultureCost> tableMap)
		{
			base.ParseRow(values, tableMap);

			Tab_CultureCost.ReadTable(values, tableMap);
		}

		public double GetPartCost(int partId,int curLevel)
		{
			Tab_CultureCost table =GetCultureCost(partId, curLevel);
            if (table == null)
            {
                return 0;
            }

            // Cost is A·L² + B·L + C. For example, A 2, B 3 and C 5 at level 4 give 32 + 12 + 5 =
            // 49. If no row matches, the cost is 0.
            return table.FormulaA * curLevel * curLevel + table.FormulaB * curLevel + table.FormulaC;
		}

		private Tab_CultureCost GetCultureCost(int partId,int curLevel)
		{
			// Returns the first row whose Type is partId and whose inclusive LowerLimit–UpperLimit
			// range contains the level.
			foreach (var item in tableMap)
			{
				if (item.Value.Type==partId && curLevel >= item.Value.LowerLimit && curLevel <= item.Value.UpperLimit)
				{
					return item.Value;
				}
			}

			return null;
		}
	}
}
