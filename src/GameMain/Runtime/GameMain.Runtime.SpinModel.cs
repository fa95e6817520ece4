/*
 * Manages one spin record that holds the daily and extra spin counts, the reward id and the
 * refresh time. On data load it takes the first stored record or creates and persists one. If the
 * refresh time has been reached, it resets the record. Every mutator saves the record after
 * changing it, and each method except GetRefreshDelay returns a neutral value while no record is
 * loaded.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using System;

namespace GameMain.Runtime
{
    public class SpinModel : ModelBase<SpinData>
    {
        private SpinData spinData;
        public SpinModel() : base()
        {
        }

        public override EModuleType ModuleType => EModuleType.Spin;

        protected override void OnInitData(string jsonStr)
        {
            base.OnInitData(jsonStr);
            spinData = null;
            // Only the first record is used; any others are ignored.
            foreach (var item in m_data)
            {
                spinData = item.Value;
                break;
            }
            if(spinData == null)
            {
                spinData = ReferencePool.Acquire<SpinData>();
                GameEntry.Model.UpdateModelData(ModuleType, Utility.JsonUtils.ToJson(spinData));
            }
            DateTime now = System.DateTime.Now;
            // A refresh time already reached at load resets the counts at once.
            if (now >= spinData.RefreshTime)
            {
                RefreshCount();
            }
        }

        public int GetSpinCount()
        {
            if(spinData == null)
            {
                return 0;
            }
             // Available spins are the daily count plus the extra count.
             return spinData.CountRefreshEveryDay + spinData.CountAdd;
        }

        public void SpendCount()
        {
            int count = GetSpinCount();
            // With no spins left, spending is a no-op and nothing is saved.
            if (count <= 0)
            {
                return;
            }

            if (spinData != null)
            {
                spinData.SpendCount();
                SaveData(spinData);
            }
        }

        public uint GetRefreshDelay()
        {
            if (DateTime.Now > spinData.RefreshTime)
                return 0;
            // Ticks are 100 ns, so dividing by 10000 gives milliseconds: 90 seconds is 900000000
            // ticks, which becomes 90000.
            long span = (spinData.RefreshTime - DateTime.Now).Ticks / 10000;
            return Convert.ToUInt32(span);
        }

        public void RefreshCount()
        {
            if (spinData == null)
            {
                return;
            }
            spinData.ReSet(); 
            SaveData(spinData);
        }

        public void SetReward(int id)
        {
            if(spinData == null)
            {
                return;
            }
            spinData.SetRewardId(id);
            SaveData(spinData);
        }

        public int GetRewardId() 
        {
            if(spinData == null)
            {
                return 0;
            }
            return spinData.RewardId;
        }

        public void ModifyAddCount(int add)
        {
            if(spinData == null)
            {
                return;
            }
            spinData.ModifyCountAdd(add);
            SaveData(spinData);
        }

        public int GetTotalSpinCount()
        {
            if (spinData == null)
            {
                return 0;
            }
            return spinData.SpinCount;
        }
    }
}
