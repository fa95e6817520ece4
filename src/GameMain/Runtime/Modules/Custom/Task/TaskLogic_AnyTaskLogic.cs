/*
 * Completes as soon as any one of several child conditions is met. Init copies the needed items
 * and the already-finished ids, then InitTask either finishes at once or creates one child logic
 * per needed item, with OnFinishTask as each child's callback. The first child to report a new
 * positive id records it, fires the progress callback and triggers OnFinish. OnFinish reports
 * TaskId, releases every unfinished child and then releases this object.
 */
using Framework.Runtime;
using System;
using System.Collections.Generic;

namespace GameMain.Runtime.Modules.Custom.Task
{
    /// <summary>
    /// 随机任务逻辑对象
    /// </summary>
    public class TaskLogic_AnyTaskLogic : TaskLogicData
    {
        private int TaskId;
        private List<ItemInfo> NeedList;
        private List<int> FinishList;
        private Action<int> UpdateProgress;
        private Action<int> Callback;

        private List<TaskLogicData> m_TaskList;

        /// <summary>
        /// Once set, this makes later child reports be ignored, so the task finishes only once.
        /// </summary>
        private bool IsFinsih;

        public TaskLogic_AnyTaskLogic()
        {
            NeedList = new List<ItemInfo>();
            FinishList = new List<int>();
            m_TaskList = new List<TaskLogicData>();
        }

        public override void Init(int taskId, List<ItemInfo> needList, List<int> finishList, Action<int> progress, Action<int> callback)
        {
            base.Init(taskId, needList, finishList, progress, callback);

            TaskId = taskId;
            UpdateProgress = progress;
            Callback = callback;
            IsFinsih = false;

            // needList is enumerated directly and must not be null, while a null finishList is
            // allowed.
            foreach (var item in needList)
            {
                NeedList.Add(item);
            }

            if (finishList != null)
            {
                foreach (var item in finishList)
                {
                    FinishList.Add(item);
                }
            }

            InitTask();
        }

        protected override void ClearData()
        {
            base.ClearData();

            TaskId = 0;
            NeedList.Clear();
            FinishList.Clear();
            m_TaskList.Clear();
            Callback = null;
            IsFinsih = false;
        }

        /// <summary>
        /// 初始化任务
        /// </summary>
        private void InitTask()
        {
            // Any id that is already finished satisfies the any-one rule, so no children are
            // created.
            if (FinishList.Count > 0)
            {
                OnFinish();
                return;
            }

            var taskModel = GameEntry.Model.GetModel<TaskLogicModel>();
            foreach (var itemInfo in NeedList)
            {
                if (FinishList.Contains(itemInfo.ItemId))
                {
                    continue;
                }

                TaskLogicData taskLogic = null;
                // Ids above 100 all map to the part-upgrade condition, with the id itself passed
                // on as the child's item id. Smaller ids are cast straight to the enum, so 5
                // becomes ETaskConditionType value 5.
                if (itemInfo.ItemId > 100)
                {
                    taskLogic = taskModel.GetTask(ETaskConditionType.PartUpgrade);
                }
                else
                {
                    taskLogic = taskModel.GetTask((ETaskConditionType)itemInfo.ItemId);
                }

                // When no logic exists for a condition, that item is skipped and can never
                // complete this task.
                if (taskLogic != null)
                {
                    taskLogic.Init(TaskId, itemInfo.ItemId, itemInfo.ItemCount, OnFinishTask);
                    m_TaskList.Add(taskLogic);
                }
            }
        }

        private void OnFinishTask(int taskId)
        {
            // The role-unlock child reports 0 while its condition is not met.
            if (IsFinsih || taskId <= 0)
            {
                return;
            }

            if (FinishList.Contains(taskId))
            {
                return;
            }

            FinishList.Add(taskId);

            if (UpdateProgress != null)
            {
                UpdateProgress.Invoke(taskId);
            }

            IsFinsih = true;
            OnFinish();
        }

        private void OnFinish()
        {
            if (Callback != null)
            {
                Callback.Invoke(TaskId);
            }

            // A child that finished has already released itself in its own FinishTask, so only
            // unfinished children are released here.
            foreach (var taskLogic in m_TaskList)
            {
                if (!taskLogic.IsFinish)
                {
                    GameEntry.Model.GetModel<TaskLogicModel>().Release(taskLogic);
                }
            }

            GameEntry.Model.GetModel<TaskLogicModel>().Release(this);
        }
    }
}
