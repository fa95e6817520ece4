/*
 * Save record for a single prestige value, which is 1 on creation and again after clearing.
 */
using System;
using Newtonsoft.Json.Linq;

namespace GameMain.Runtime
{
    [Serializable]
    public sealed class PrestigeData : Framework.Runtime.Modules.DataBase<int>
    {
        /// <summary>
        /// 声望数值
        /// </summary>
        public double value { get; private set; }

        public PrestigeData()
        {
            value = 1d;
        }

        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);
            Id = jsonData.GetInt("Id");
            // The value is saved as a string and parsed back to double.
            value = jsonData.GetString("value").ToDouble();
        }

        public void SetValue(double v)
        {
            value = v;
        }

        protected override void ClearData()
        {
            base.ClearData();
            value = 1d;
        }
    }
}
