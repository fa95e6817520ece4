/*
 * Loads the Item table, passing each row to the base parser first and then to Tab_Item.ReadTable
 * along with tableMap.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
	/// <summary>
	/// 物品
	/// </summary> 
	public class Item_TableLoader : TableLoader<Tab_Item>
	{
		protected override string GetTableName()
		{
			return "Tables/Item.txt";
		}

		protected override void ParseRow(List<string> values, Dictionary<int, Tab_Item> tableMap)
		{
			base.ParseRow(values, tableMap);

			Tab_Item.ReadTable(values, tableMap);
		}
	}
}
