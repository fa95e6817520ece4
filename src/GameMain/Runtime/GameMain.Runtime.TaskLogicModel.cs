/*
 * Hands out pooled task logic objects by condition type and tracks every one still outstanding.
 * Release removes an object from tracking and returns it to the pool. OnDeInit returns any objects
 * still tracked, so the pool gets back objects callers never released.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom.Task;
using System.Collections.Generic;

namespace GameMain.Runtime
{
    public class TaskLogicModel : ModelBase<TaskLogicData>
    {
        /// <summary>
        /// Every object from GetTask stays here until Release or OnDeInit returns it to the pool.
        /// </summary>
        List<TaskLogicData> m_TaskLogicList;
        public TaskLogicModel() : base()
        {
        }

        public override EModuleType ModuleType => EModuleType.TaskLogic;

        protected override void OnInit()
        {
            base.OnInit();
            m_TaskLogicList = new List<TaskLogicData>();
        }

        protected override void OnDeInit()
        {
            base.OnDeInit();
            foreach(var item in m_TaskLogicList)
            {
                ReferencePool.Release(item);
            }
            m_TaskLogicList.Clear();
        }

        /// <summary>
        /// Each call acquires a fresh pooled object of the matching subclass. A type with no case
        /// returns null and nothing is tracked.
        /// </summary>
        public TaskLogicData GetTask(ETaskConditionType taskType)
        {
            TaskLogicData logicData = null;
            switch (taskType)
            {
                case ETaskConditionType.Coin: logicData = ReferencePool.Acquire<TaskLogic_CoinProduce>(); break;
                case ETaskConditionType.Diamond: logicData = ReferencePool.Acquire<TaskLogic_DiamondProduce>(); break;
                case ETaskConditionType.AccountLevel:logicData = ReferencePool.Acquire<TaskLogic_AccountLevel>(); break;
                case ETaskConditionType.OnlineTotalTime: logicData = ReferencePool.Acquire<TaskLogic_OnlineTime>(); break;
                case ETaskConditionType.RoleUnlock: logicData = ReferencePool.Acquire<TaskLogic_RoleUnlock>(); break;
                case ETaskConditionType.PartUpgrade: logicData = ReferencePool.Acquire<TaskLogic_PartUpgrade>(); break;
                case ETaskConditionType.UnlockRoleLogic:logicData = ReferencePool.Acquire<TaskLogic_RoleUnlockLogic>(); break;
                case ETaskConditionType.UnlockPartLogic:logicData = ReferencePool.Acquire<TaskLogic_PartUnlockLogic>(); break;
                case ETaskConditionType.AnyTaskLogic: logicData = ReferencePool.Acquire<TaskLogic_AnyTaskLogic>(); break;
                case ETaskConditionType.EveryDayTask_WatchAD:logicData = ReferencePool.Acquire<TaskLogic_WatchAD>();break;
                case ETaskConditionType.EveryDayTask_PartFullLevel: logicData = ReferencePool.Acquire<TaskLogic_PartFullLevel>(); break;
                case ETaskConditionType.EveryDayTask_SkillFullLevel: logicData = ReferencePool.Acquire<TaskLogic_SkillFullLevel>(); break;
            }
            if(logicData != null)
            {
                m_TaskLogicList.Add(logicData);
            }
            return logicData;
        }

        /// <summary>
        /// Once released, the object belongs to the pool again, and the caller must not keep using
        /// it.
        /// </summary>
        public void Release(TaskLogicData logicData)
        {
            m_TaskLogicList.Remove(logicData);
            ReferencePool.Release(logicData);
        }
    }
}
