/*
 * Builds one RoleData per Role table row on init, saves the list of row ids in the module's
 * setting and enters RoleAttrControl; OnDeInit exits it. The queries return unlocked roles, the
 * systems that match a role's quality, and the roles locked at Focus or above that can be
 * unlocked. IsFinish checks the current role held by GameModel.
 */
using Framework;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime;
using GameMain.Runtime.Modules.Control;
using System.Collections.Generic;

namespace GameMain.Runtime
{
    public class RoleModel : ModelBase<RoleData>
    {
        public RoleModel() { }

        public override EModuleType ModuleType => EModuleType.Role;

        protected override void OnInit()
        {
            base.OnInit();
            InitTable();
            GameEntry.Control.GetControl<RoleAttrControl>().Enter();
        }
        protected override void OnDeInit()
        {
            base.OnDeInit();
            GameEntry.Control.GetControl<RoleAttrControl>().Exit();
        }
        public void RegisterUnlock()
        {
            foreach (var kv in m_data)
            {
                kv.Value.RegisterUnLock();
            }
        }
        public List<RoleData> GetUnlockRoles()
        {
            List<RoleData> list = new List<RoleData>();
            foreach (var kv in m_data)
            {
                // A role counts as unlocked when its IsUpdate flag is set.
                if (kv.Value.IsUpdate)
                {
                    list.Add(kv.Value);
                }
            }
            return list;
        }
        /// <summary>
        /// 获取某个机型的系统列表
        /// </summary>
        public List<SystemData> GetSystems(int roleId)
        {
            // An unknown role gives an empty list. Systems missing from SystemModel are skipped,
            // and only those whose QualityLevel equals the role's are kept, sorted by Sort
            // ascending.
            List<SystemData> list = new List<SystemData>();
            RoleData role = Get(roleId);
            if (role == null)
            {
                return list;
            }
            foreach (var systemId in role.SystemList)
            {
                var sysData = GameEntry.Model.GetModel<SystemModel>().Get(systemId);
                if (sysData == null)
                {
                    continue;
                }
                if (role.QualityLevel == sysData.QualityLevel)
                {
                    list.Add(sysData);
                }
            }
            list.Sort((dataL, dataR) =>
            {
                return dataL.Sort.CompareTo(dataR.Sort);
            });
            return list;
        }

        public bool IsHaveLockRole()
        {
            foreach (var kv in m_data)
            {
                // Compares enum values, so Focus and every lock type after it qualify. Returns
                // true as soon as one such role can be unlocked and has IsGuide unset.
                if (kv.Value.LockType >= ELockType.Focus && !kv.Value.IsGuide && kv.Value.IsCanUnlock())
                    return true;
            }
            return false;
        }
        public void FinishGuide()
        {
            foreach (var kv in m_data)
            {
                // Unlike IsHaveLockRole, IsGuide is not checked, so roles whose IsGuide is already
                // set still get FinishGuide.
                if (kv.Value.LockType >= ELockType.Focus && kv.Value.IsCanUnlock())
                    kv.Value.FinishGuide();
            }
        }

        public bool IsFinish()
        {
            RoleData roleData = GameEntry.Model.GetModel<GameModel>().CurrentRole;
            // False when GameModel has no current role; true only once that role is at full level.
            if (roleData == null)
            {
                return false;
            }
            if (roleData.IsFullLevel())
            {
                return true;
            }
            return false;
        }
        private void InitTable()
        {
            RoleData data = null;
            // Collects every table row id in table order.
            List<int> lst = new List<int>();
            List<Table.Tab_Role> list = GameEntry.Table.Role.GetAll();
            foreach (Table.Tab_Role _ in list)
            {
                data = ReferencePool.Acquire<RoleData>();
                data.InitTable(_);
                Add(data);
                lst.Add(_.Id);
            }
            // The ids are saved as a JSON array such as [1,2,3] under this module's setting.
            var json = Utility.JsonUtils.ToJson(lst);
            GameEntry.Setting.SetModule(ModuleType, json);
        }
    }
}
