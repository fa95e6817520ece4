/*
 * Base record for a task tracker, with a finish flag that subclasses can set. Its two virtual Init
 * overloads, both empty here, cover counting toward a target amount and collecting a list of items
 * with progress and completion callbacks.
 */
using System;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using Newtonsoft.Json.Linq;
namespace GameMain.Runtime
{
    /// <summary>
    /// DayTaskModel and SkillData treat the int passed to these callbacks as a task id.
    /// </summary>
    [Serializable]
    public class TaskLogicData : DataBase<int>
    {

        /// <summary>
        /// 任务完成标识
        /// </summary>
        public bool IsFinish
        {
            get;
            protected set;
        }
        /// <summary>
        /// 初始化任务
        /// </summary>
        /// <param name="itemId">物品id</param>
        /// <param name="needCount">需要值</param>
        /// <param name="callback">返回收集后的回调</param>
        public virtual void Init(int roleId, int itemId, double needCount, Action<int> callback)
        {
            
        }
        /// <summary>
        /// 初始化收集部件的条件
        /// </summary>
        /// <param name="callback">回调函数</param>
        public virtual void Init(int taskId, System.Collections.Generic.List<ItemInfo> needList, System.Collections.Generic.List<int> finishList, System.Action<int> Progress, System.Action<int> callback)
        {
            
        }
       
    }
}
