/*
 * Builds a new role and its dependent data from the Role table row, then stores it. Create first
 * rejects roles with no table row or with Open set to 0. It then has PartCreateControl,
 * SkillCreateControl and RefitCreateControl create the role's parts, skills and refit. Finally it
 * sets up a quality-One role record and hands it to the Role model as JSON.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Control.Part;
using GameMain.Runtime.Modules.Control.Refit;
using GameMain.Runtime.Modules.Control.Skill;
using GameMain.Runtime.Table;
using Utility;

namespace GameMain.Runtime.Modules.Control
{
    /// <summary>
    /// 角色创建
    /// </summary>
    public class RoleCreateControl : ControlBase
    {
        public RoleCreateControl()
        {
        }

        /// <summary>
        /// Returns false, building nothing, when the role has no table row or the row is not open;
        /// otherwise returns true after storing the role.
        /// </summary>
        public bool Create(int roleId)
        {
            var roleTable = GameEntry.Table.Role[roleId];
            if (roleTable == null)
            {
                return false;
            }

            if (roleTable.Open == 0)
            {
                GameEntry.Logger.Error("角色Id:{0} 未开放，暂时不能使用", roleId);
                return false;
            }

            var partCreateControl = GameEntry.Control.GetControl<PartCreateControl>();
            var skillCreateControl = GameEntry.Control.GetControl<SkillCreateControl>();
            var refitCreateControl = GameEntry.Control.GetControl<RefitCreateControl>();
            // Parts, skills and refit are created before the record is built. The quality-One part
            // total and system list are then read back from PartsModel and SystemModel.
            partCreateControl.CreatePartsByRoleId(roleId);
            skillCreateControl.CreateSkillByRoleId(roleId);

            refitCreateControl.Create(roleId);


            var partTotalLevel = GameEntry.Model.GetModel<PartsModel>().GetTotalLevel(roleId, EQualityLevel.One);
            var systemList = GameEntry.Model.GetModel<SystemModel>().GetSystemIdsByRoleId(roleId, EQualityLevel.One);
            // The new role starts at level 0, unlocked, at quality One, with its max level equal
            // to the quality-One part total.
            var roleInitData = ReferencePool.Acquire<RoleData>();
            roleInitData.SetId(roleId);
            roleInitData.SetCurrentLevel(0);
            roleInitData.SetMaxLevel(partTotalLevel);
            roleInitData.SetLockType(ELockType.UnLock);
            roleInitData.SetQualityLevel(EQualityLevel.One);
            roleInitData.SetSystemList(systemList);

            // The record reaches the Role model only as JSON, through UpdateModelData.
            var json = JsonUtils.ToJson(roleInitData);
            GameEntry.Model.UpdateModelData(EModuleType.Role, json);
            return true;
        }
    }
}
