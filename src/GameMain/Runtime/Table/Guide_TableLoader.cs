/*
 * Loads the Guide table, passing each row to the base parser first and then to Tab_Guide.ReadTable
 * along with tableMap.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
	/// <summary>
	/// 引导表
	/// </summary> 
	public class Guide_TableLoader : TableLoader<Tab_Guide>
	{
		protected override string GetTableName()
		{
			return "Tables/Guide.txt";
		}

		protected override void ParseRow(List<string> values, Dictionary<int, Tab_Guide> tableMap)
		{
			base.ParseRow(values, tableMap);

			Tab_Guide.ReadTable(values, tableMap);
		}
	}
}
