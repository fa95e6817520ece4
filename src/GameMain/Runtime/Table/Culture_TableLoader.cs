/*
 * Loads the Culture table and lets callers find parts by role, by system and part number, or by
 * id. After parsing, it counts per role the rows with System 1 and PartUnlock "0".
 */
using System.Collections.Generic;
using Framework.Runtime.Table;

namespace GameMain.Runtime.Table
{
	/// <summary>
	/// 文化表(解开锁相关)
	/// </summary> 
	public class Culture_TableLoader : TableLoader<Tab_Culture>
	{
		private Dictionary<int, int> dic_unlockfirst=new Dictionary<int, int>();

		protected override string GetTableName()
		{
			return "Tables/Culture.txt";
		}

		protected override void ParseRow(List<string> values, Dictionary<int, Tab_Culture> tableMap)
		{
			base.ParseRow(values, tableMap);

			Tab_Culture.ReadTable(values, tableMap);
		}

		protected override void ParseFinish()
		{
			base.ParseFinish();
			// Counting runs once all rows are in tableMap. A role with no such rows gets no entry
			// and reads as 0.
			foreach (Tab_Culture item in tableMap.Values)
			{
				if (item.System == 1 && item.PartUnlock=="0")
				{
					if (!dic_unlockfirst.ContainsKey(item.Role))
					{
						dic_unlockfirst[item.Role] = 0;
					}
					dic_unlockfirst[item.Role]++;
				}
			}
		}

		/// <summary>
		/// Builds a new list on each call; an unknown role yields an empty list.
		/// </summary>
		public List<Tab_Culture> GetPartsByRoleId(int roleId)
		{
			List<Tab_Culture> result=new List<Tab_Culture>();

			foreach (var item in tableMap)
			{
				if (item.Value.Role==roleId)
				{
					result.Add(item.Value);
				}
			}

			return result;
		}

		public int GetPartIdByRSP(int roleId,int system,int part)
		{
			foreach (var item in tableMap)
			{
				// The first row matching all three values wins, and 0 is returned when none
				// matches.
				if (item.Value.Role == roleId && item.Value.System == system && item.Value.Part == part)
				{
					return item.Value.Id;
				}
			}

			return 0;
		}

		public int GetPartIdByRSP(int roleId,string systemPart)
		{
			// Expects "system_part": for example, "3_5" gives system 3 and part 5. Pieces after
			// the second are ignored, and fewer than two pieces return 0.
			string[] strArr = systemPart.Split('_');
			if (strArr.Length<2)
			{
				return 0;
			}

			return GetPartIdByRSP(roleId,strArr[0].ToInt32(),strArr[1].ToInt32());
		}

		public int GetPartName(int partId)
		{
			var culutreTable = this[partId];
			if (culutreTable==null)
			{
				return 0;
			}
			// PartName is an int. The method returns 0 when the id is absent.
			return culutreTable.PartName;
		}

		public int GetPartCountUnlockFirst(int roleId)
		{

			if (dic_unlockfirst.ContainsKey(roleId))
			{
				return dic_unlockfirst[roleId];
			}

			return 0;
		}
	}
}
