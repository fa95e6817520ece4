/*
 * Coordinates a role-unlock task where any single listed condition is enough. Init copies the
 * needed items and finished ids, and InitTask then either finishes at once if any id is already
 * finished, or starts a child watcher per item from TaskLogicModel and keeps each one in
 * m_TaskList. The first positive report from any child completes the task. OnFinish reports
 * TaskId, releases every child that has not finished, and then releases itself.
 */
using Framework.Runtime;
using System;
using System.Collections.Generic;

namespace GameMain.Runtime.Modules.Custom.Task
{
    public class TaskLogic_RoleUnlockLogic : TaskLogicData
    {
        private int TaskId;
        private List<ItemInfo> NeedList;
        private List<int> FinishList;
        private Action<int> UpdateProgress;
        private Action<int> Callback;

        private bool IsFinsih;

        /// <summary>
        /// The children are kept so that OnFinish can release those still running, including the
        /// timer-driven role watcher, which never releases itself.
        /// </summary>
        private List<TaskLogicData> m_TaskList;

        public TaskLogic_RoleUnlockLogic()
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

            foreach (var item in needList)
            {
                NeedList.Add(item);
            }

            foreach (var item in finishList)
            {
                FinishList.Add(item);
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

        private void InitTask()
        {
            // A single finished id is enough here, unlike TaskLogic_PartUnlockLogic, which
            // compares counts.
            if (FinishList.Count > 0)
            {
                OnFinish();
                return;
            }

            var taskLogicModel = GameEntry.Model.GetModel<TaskLogicModel>();
            foreach (var item in NeedList)
            {
                if (FinishList.Contains(item.ItemId))
                {
                    continue;
                }

                TaskLogicData task = null;

                // Uses the same id mapping as TaskLogic_PartUnlockLogic: ids above 100 get the
                // PartUpgrade watcher, and all other ids are cast to a condition type.
                if (item.ItemId > 100)
                {
                    task = taskLogicModel.GetTask(ETaskConditionType.PartUpgrade);
                }
                else
                {
                   task = taskLogicModel.GetTask((ETaskConditionType)item.ItemId);
                }

                if (task != null)
                {
                    task.Init(TaskId, item.ItemId, item.ItemCount, OnFinishTask);
                    // Only non-null children are tracked, so OnFinish releases exactly the
                    // watchers started here.
                    m_TaskList.Add(task);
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

            // Nothing is added to FinishList and no progress callback fires here; the first id
            // above 0 completes the whole task.
            IsFinsih = true;
            OnFinish();
        }

        private void OnFinish()
        {
            if (Callback != null)
            {
                Callback(TaskId);
            }

            foreach (var item in m_TaskList)
            {
                // Children that already finished have released themselves, so only unfinished ones
                // are released here, which avoids releasing any child twice.
                if (!item.IsFinish)
                {
                    GameEntry.Model.GetModel<TaskLogicModel>().Release(item);
                }
            }

            // The list is emptied before self-release, so no child reference carries over to the
            // next use.
            m_TaskList.Clear();
            GameEntry.Model.GetModel<TaskLogicModel>().Release(this);
        }
    }
}
