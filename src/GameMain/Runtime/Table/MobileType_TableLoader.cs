/*
 * Loads the MobileType table and picks the row for the running device. It tries an exact device
 * model match first, then a GPU name prefix, then a per-platform fallback.
 */
using System.Collections.Generic;
using Framework.Runtime.Table;
using UnityEngine;

namespace GameMain.Runtime.Table
{
	/// <summary>
	/// 机型配置
	/// </summary> 
	public class MobileType_TableLoader : TableLoader<Tab_MobileType>
	{
		protected override string GetTableName()
		{
			return "Tables/MobileType.txt";
		}

		protected override void ParseRow(List<string> values, Dictionary<int, Tab_MobileType> tableMap)
		{
			base.ParseRow(values, tableMap);

			Tab_MobileType.ReadTable(values, tableMap);
		}

		public Tab_MobileType GetDeviceConfig()
		{
			Tab_MobileType table = null;
			table = GetDeviceModeByName(SystemInfo.deviceModel);
			
			if (table==null)
			{
				table = GetDeviceModelByGPUName(SystemInfo.graphicsDeviceName);
			}

			// The fallback uses row 1 on iPhone and row 2 on Android; other platforms get null.
			if (table==null)
			{
				switch (Application.platform)
				{
					case RuntimePlatform.IPhonePlayer:
						table = this[1];
						break;
					case RuntimePlatform.Android:
						table = this[2];
						break;
				}
			}

			return table;
		}

		private Tab_MobileType GetDeviceModeByName(string deviceModel)
		{
			Tab_MobileType tab=null;
			// Returns the first row, in dictionary order, whose DeviceModel equals the reported
			// model.
			foreach (var item in tableMap)
			{
				if (item.Value.DeviceModel==deviceModel)
				{
					return item.Value;
				}
			}

			return tab;
		}

		private Tab_MobileType GetDeviceModelByGPUName(string gpuName)
		{

			Tab_MobileType tab = null;

			foreach (var item in tableMap)
			{
				// Prefix match: a row with GPU "ABC" matches a device reporting "ABC 123". Rows
				// with an empty GPU are skipped, since every name starts with an empty string.
				if (string.IsNullOrEmpty(item.Value.GPU))
				{
					continue;
				}
				if (gpuName.StartsWith(item.Value.GPU))
				{
					return item.Value;
				}
			}

           return tab;
		}
	}
}
