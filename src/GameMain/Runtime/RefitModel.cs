/*
 * Holds refit records per role and part and switches which refit is equipped on a part. OnInit and
 * OnDeInit enter and exit RefitAttrControl. EquipRefit unloads whatever is equipped on the same
 * role and part before it equips the new refit. Equip and unload each fire their event with the
 * refit id and part id.
 */
using Framework;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Control.Refit;
using System.Collections.Generic;

namespace GameMain.Runtime
{
    public class RefitModel : ModelBase<RefitData>
    {
        public RefitModel() { }

        public override EModuleType ModuleType => EModuleType.Refit;

        protected override void OnInit()
        {
            base.OnInit();
            GameEntry.Control.GetControl<RefitAttrControl>().Enter();
        }
        protected override void OnDeInit()
        {
            base.OnDeInit();
            GameEntry.Control.GetControl<RefitAttrControl>().Exit();
        }

        public List<RefitData> GetRefitsByRoleId(int roleId)
        {
            // Every refit of the role, whatever its status.
            List<RefitData> list = new List<RefitData>();
            foreach (var kv in m_data)
            {
                if (kv.Value.GetRoleId() == roleId)
                {
                    list.Add(kv.Value);
                }
            }
            return list;
        }
        /// <summary>
        /// 尝试获取当前装配的改装数据
        /// </summary>
        public bool TryGetRefitData(int roleId, int partId, out RefitData refitData)
        {
            // Returns the first equipped match. EquipRefit unloads the other refits on the same
            // role and part when it equips one.
            foreach (var kv in m_data)
            {
                if (kv.Value.GetRoleId() == roleId && kv.Value.GetPartId() == partId && kv.Value.RefitStatus == ERefitStatus.Equip)
                {
                    refitData = kv.Value;
                    return true;
                }
            }
            refitData = null;
            return false;
        }

        /// <summary>
        /// 获取解锁的改装列表
        /// </summary>
        public List<RefitData> GetRefitsUnlock()
        {
            List<RefitData> list = new List<RefitData>();
            foreach (var kv in m_data)
            {
                // Relies on enum order: every status from Equip upward counts as unlocked.
                if (kv.Value.RefitStatus >= ERefitStatus.Equip)
                {
                    list.Add(kv.Value);
                }
            }
            return list;
        }
        public void EquipRefit(RefitData refitData)
        {
            // Every refit equipped on the same role and part is set to Unload first. If refitData
            // itself is already equipped, it is unloaded here and set back to Equip below.
            foreach (var kv in m_data)
            {
                if (kv.Value.GetRoleId() == refitData.GetRoleId() && 
                    kv.Value.GetPartId() == refitData.GetPartId() 
                    && kv.Value.RefitStatus == ERefitStatus.Equip)
                {
                    kv.Value.RefreshRefitStatus(ERefitStatus.Unload);
                }
            }
            refitData.RefreshRefitStatus(ERefitStatus.Equip);
            GameEntry.Event.FireNow(this, EventID.RefitPartEquip, refitData.Id, refitData.GetPartId());
        }
        public void UnloadRefit(RefitData refitData)
        {
            // A null refit does nothing and fires no event.
            if(refitData == null)
            {
                return;
            }
            refitData.RefreshRefitStatus(ERefitStatus.Unload);
            GameEntry.Event.FireNow(this, EventID.RefitPartUnload, refitData.Id, refitData.GetPartId());
        }
    }
}
