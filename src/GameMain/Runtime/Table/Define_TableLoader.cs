/*
 * Reads the constant table, where each row holds a Define string, and converts that string on
 * request to int, float, ulong, string or DateTime.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
	/// <summary>
	/// 常量表
	/// </summary> 
	public class Define_TableLoader : TableLoader<Tab_Define>
	{
		protected override string GetTableName()
		{
			return "Tables/Define.txt";
		}

		protected override void ParseRow(List<string> values, Dictionary<int, Tab_Define> tableMap)
		{
			base.ParseRow(values, tableMap);

			Tab_Define.ReadTable(values, tableMap);
		}

		public int GetInt(int tableId)
		{
			// A missing row gives 0 here and in the other numeric getters.
			Tab_Define table = this[tableId];
			if (table == null)
			{
				return 0;
			}
			return table.Define.ToInt32();
		}

		public float GetFloat(int tableId)
		{
			Tab_Define table = this[tableId];
			if (table == null)
			{
				return 0;
			}
			return table.Define.ToSingle();
		}

		public ulong GetUInt64(int tableId)
		{
			Tab_Define table = this[tableId];
			if (table == null)
			{
				return 0;
			}
			return table.Define.ToUInt64();
		}

		public string GetString(int tableId)
		{
			Tab_Define table = this[tableId];
			if (table == null)
			{
				// A missing row gives an empty string, not null.
				return string.Empty;
			}
			return table.Define;
		}

		public DateTime GetDateTime(int tableId)
		{
			DateTime dateTime = new DateTime();
			Tab_Define table = this[tableId];
			if (table == null)
			{
				return dateTime;
			}
			// A missing row and a failed parse both return default DateTime, which is
			// DateTime.MinValue. Parsing uses the current culture.
			DateTime.TryParse(table.Define, out dateTime);
			return dateTime;
		}
	}
}
