/*
 * Fills a pooled AccountData, serializes it to JSON, returns it to the pool and pushes the JSON
 * into the Account module's data.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using UnityEngine;
using Utility;

namespace GameMain.Runtime.Modules.Control.Account
{
    /// <summary>
    /// 账号创建: the one account record of a new player, playing the given robot.
    /// </summary>
    public class AccountCreateControl : ControlBase
    {
        public AccountCreateControl()
        {
        }

        public void Create(int roleId)
        {
            var accountData = ReferencePool.Acquire<AccountData>();
            // The id is fixed at 1, so every call of Create writes a record with the same id.
            accountData.SetId(1);
            accountData.SetDeviceId(SystemInfo.deviceUniqueIdentifier);
            accountData.SetCurrentRoleId(roleId);
            accountData.InitCreateData();
            accountData.SetRegisterData();

            var json = JsonUtils.ToJson(accountData);
            // The JSON is taken before Release, because the pooled object can be cleared and
            // reused afterwards.
            ReferencePool.Release(accountData);
            GameEntry.Model.UpdateModelData(EModuleType.Account, json);
        }
    }
}
