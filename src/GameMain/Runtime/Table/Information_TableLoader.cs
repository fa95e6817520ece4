/*
 * Loads the Information table and returns its Name values one after another in id order.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
	/// <summary>
	/// TipsBarrage[词条]
	/// </summary> 
	public class Information_TableLoader : TableLoader<Tab_Information>
	{
		private int CurrentId = 0;
		protected override string GetTableName()
		{
			return "Tables/Information.txt";
		}

		protected override void ParseRow(List<string> values, Dictionary<int, Tab_Information> tableMap)
		{
			base.ParseRow(values, tableMap);

			Tab_Information.ReadTable(values, tableMap);
		}

		public int RandomInformation()
		{
			// This is not random: ids 1 to count are visited in turn, so three rows give 1, 2, 3,
			// 1 and so on. An empty table throws a divide-by-zero error, and a gap in the ids
			// returns 0 but still advances the counter.
			int count = tableMap.Count;
			CurrentId = CurrentId % count;
			Tab_Information info = this[CurrentId+1];
			CurrentId += 1;
			if (info==null)
			{
				return 0;
			}
			
			return info.Name;
		}
	}
}
