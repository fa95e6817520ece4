/*
 * GuideControl only passes enter and exit to its base. GuideCreateControl.Create builds one pooled
 * GuideData per Guide table row, sends each to the model as JSON under EModuleType.Guide, and then
 * returns every object to the pool.
 */
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Table;
using UnityEngine;
namespace GameMain.Runtime.Modules.Control.Guide
{
    public class GuideControl : ControlBase
    {
        protected override void OnEnter()
        {
            base.OnEnter();
        }
        protected override void OnExit()
        {
            base.OnExit();
        }
    }

    public class GuideCreateControl : ControlBase
    {
        public void Create()
        {
            GuideData data = null;
            List<GuideData> guideDatas = new List<GuideData>();
            List<Table.Tab_Guide> tables = GameEntry.Table.Guide.GetAll();
            foreach(var table in tables)
            {
                data = ReferencePool.Acquire<GuideData>();
                data.InitTable(table);
                guideDatas.Add(data);
            }
            foreach(var gd in guideDatas)
            {
                var str = Utility.JsonUtils.ToJson(gd);
                GameEntry.Model.UpdateModelData(EModuleType.Guide, str);
            }
            // Release happens only after all updates, and the model received JSON strings rather
            // than the pooled objects.
            foreach (var gd in guideDatas)
            {
                ReferencePool.Release<GuideData>(gd);
            }
        }
    }
}
