/*
 * Keeps one daily-task record per row of the Task table and attaches a task-logic tracker to each
 * task still short of its daily count. OnInitData adds a record for any table id missing from
 * saved data, then ResetOnZero resets every record and wires up trackers. CheckFinish advances a
 * task's progress and marks it Complete once it reaches the table count. Trackers are kept by task
 * id and removed by the completion callback, so a later ResetOnZero can create them again.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Table;
using System.Collections.Generic;
using UnityEngine;

namespace GameMain.Runtime
{
    /// <summary>
    /// 每日任务数据
    /// </summary>
    public class DayTaskModel : ModelBase<DayTaskData>
    {
        /// <summary>
        /// Active trackers keyed by daily-task id; this stops a second tracker from being attached
        /// to a task that already has one.
        /// </summary>
        private Dictionary<int, TaskLogicData> dic_taskLogicData = new Dictionary<int, TaskLogicData>();
        public override EModuleType ModuleType
        {
            get
            {
                return EModuleType.DayTask;
            }
        }
        protected override void OnInitData(string jsonStr)
        {
            base.OnInitData(jsonStr);
            var list = GameEntry.Table.Task.GetAll();
            foreach(Tab_Task task in list)
            {
                if (!this.m_data.ContainsKey(task.Id))
                {
                    DayTaskData dayTaskData = ReferencePool.Acquire<DayTaskData>();
                    dayTaskData.SetId(task.Id);
                    var json = Utility.JsonUtils.ToJson(dayTaskData);
                    // New records are added by passing their JSON to UpdateModelData for this
                    // module.
                    GameEntry.Model.UpdateModelData(ModuleType, json);
                }
            }
            ResetOnZero();
        }

        public void ResetOnZero()
        {
            TaskLogicModel taskLogicModel = GameEntry.Model.GetModel<TaskLogicModel>();
            foreach (var data in this.m_data.Values)
            {
                // Each record applies its own reset before its progress is compared with the table
                // count below.
                data.ResetOnZero();

                Tab_Task taskData = GameEntry.Table.Task[data.Id];
                if(taskData == null)
                {
                    continue;
                }
                int countPerday = taskData.Count;
                // A task already at or past its daily count, e.g. progress 5 with Count 5, gets no
                // tracker.
                if(data.progress >= countPerday)
                {
                    continue;
                }

                //////重置后还在进行中
                if (!this.dic_taskLogicData.ContainsKey(data.Id))
                {
                    //创建对应的逻辑任务
                    TaskLogicData task = taskLogicModel.GetTask((ETaskConditionType.EveryDayTaskBegin + (byte)taskData.Type));
                    // The tracker type is chosen by offsetting EveryDayTaskBegin by the table's
                    // Type value; if no tracker exists for that condition, the task is left
                    // without one.
                    if (task == null)
                    {
                        continue;
                    }
                    this.dic_taskLogicData[data.Id] = task;
                    // Init gets role 0, the task id, the daily count as target and OnTaskComplete,
                    // which drops this dictionary entry when called.
                    task.Init(0, data.Id, countPerday, OnTaskComplete);
                }
               
            }
            // One refresh event fires after all records are processed.
            GameEntry.Event.Fire(this, UIEvent.RefreshDayTaskCompleteCount);
        }

        public bool CheckFinish(int id)
        {
            DayTaskData dayTaskData = Get(id);
            if(dayTaskData == null)
            {
                // A missing record counts as finished.
                return true;
            }

            // Only UnComplete tasks advance; any other state returns true without touching
            // progress.
            if(dayTaskData.status != DayTaskData.Status.UnComplete)
            {
                return true;
            }

            var config = GameEntry.Table.Task[id];
            if (null == config)
                return true;

            // Progress advances once per call before the comparison, e.g. Count 3 needs three
            // calls, and the third sets Complete and fires the refresh event.
            dayTaskData.OnProgress();

            if (dayTaskData.progress >= config.Count)
            {
                dayTaskData.status = DayTaskData.Status.Complete;

                GameEntry.Event.Fire(this, UIEvent.RefreshDayTaskCompleteCount);
                this.SaveData(dayTaskData);
                return true;
            }
            this.SaveData(dayTaskData);
            return false;
        }

        /// <summary>
        /// 获取可领奖的任务数量
        /// </summary>
        public int GetTaskCountCanReward()
        {
            int totalCount = 0;
            foreach (var taskData in m_data.Values)
            {
                if (taskData.status == DayTaskData.Status.Complete)
                {
                    totalCount++;
                }
            }
            return totalCount;
        }

        protected override void OnDeInit()
        {
            base.OnDeInit();
            // A new dictionary replaces the old one, so trackers from before are no longer
            // referenced here.
            dic_taskLogicData = new Dictionary<int, TaskLogicData>();
        }


        private void OnTaskComplete(int taskId)
        {
            if (dic_taskLogicData.ContainsKey(taskId))
            {
                dic_taskLogicData.Remove(taskId);
            }
        }
    }
}
