/*
 * Seeds the refit records for one role. Each remould row for the role becomes a pooled RefitData
 * in the locked state, which is written into the model as JSON and then released back to the pool.
 */
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Table;
using Utility;

namespace GameMain.Runtime.Modules.Control.Refit
{
    public class RefitCreateControl : ControlBase
    {
        public void Create(int roleId)
        {
            List<Tab_Remould> list = GameEntry.Table.Remould.GetRefitsByRoleId(roleId);

            var refitList = new List<RefitData>();
            foreach (var t in list)
            {
                RefitData data = ReferencePool.Acquire<RefitData>();
                data.SetId(t.Id);
                data.SetStatus(ERefitStatus.Lock);
                refitList.Add(data);
            }
            
            foreach(RefitData data in refitList)
            {
                string json = JsonUtils.ToJson(data);
                GameEntry.Model.UpdateModelData(EModuleType.Refit, json);
            }
            
            // Released only after all records are serialised; an empty table list writes nothing.
            foreach (RefitData data in refitList)
            {
                ReferencePool.Release(data);
            }
        }
    }
}
