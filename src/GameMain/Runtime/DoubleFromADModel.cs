/*
 * Holds one record, under the fixed id tableID, that counts the double-reward claims left. On init
 * the record is created with 3 claims if absent. ResetOnZero then sets every record back to 3 and
 * saves it, and GetDoubleCount reads what remains.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;

namespace GameMain.Runtime
{
    /// <summary>
    /// 观看广告或功能获取离线收益双倍次数数据
    /// </summary>
    public class DoubleFromADModel : ModelBase<DoubleFromADData>
    {
        /// <summary>
        /// 根据这个数量来判断限制
        /// </summary>
        const int tableID = 10001;
        public override EModuleType ModuleType
        {
            get
            {
                return EModuleType.DoubleFromAD;
            }
        }

        protected override void OnInitData(string jsonStr)
        {
            base.OnInitData(jsonStr);
            if(!this.m_data.ContainsKey(tableID))
            {
                DoubleFromADData doubleFromADData = ReferencePool.Acquire<DoubleFromADData>();
                doubleFromADData.SetId(tableID);
                
                //3 为双倍可领取次数
                doubleFromADData.Init(3);
                // The new record is added by passing its JSON to UpdateModelData for this module.
                GameEntry.Model.UpdateModelData(ModuleType, Utility.JsonUtils.ToJson(doubleFromADData));
            }
            ResetOnZero();
        }

        public void ResetOnZero()
        {
            foreach (var data in this.m_data)
            {
                //刷新次数目标次数
                data.Value.ResetOnZero(3);
                // Every record is saved right after its reset, on each call.
                SaveData(data.Value);
            }
        }

        /// <summary>
        /// 获取剩余双倍次数
        /// </summary>
        public int GetDoubleCount()
        {
            // Returns 0 when the record is missing or has no claims left; otherwise it returns
            // countRemain.
            if (m_data.ContainsKey(tableID) && m_data[tableID].countRemain > 0)
            {
                return m_data?[tableID].countRemain ?? 0;
            }
            return 0;
        }
    }

}
