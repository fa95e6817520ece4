/*
 * Coordinates a task made of several conditions that must all be met. Init copies the needed items
 * and the already-finished ids, and InitTask then starts one child watcher from TaskLogicModel per
 * unfinished item. Each child reports through OnFinishTask, which records the id, forwards
 * progress, and completes the parent once the finished count reaches the needed count. OnFinish
 * reports TaskId and releases the parent.
 */
using Framework.Runtime;
using System;
using System.Collections.Generic;

namespace GameMain.Runtime.Modules.Custom.Task
{
    public class TaskLogic_PartUnlockLogic : TaskLogicData
    {
        private int TaskId;
        /// <summary>
        /// These lists are allocated once in the constructor, filled with copies of the caller's
        /// items in Init, and cleared in ClearData so they can be reused.
        /// </summary>
        private List<ItemInfo> NeedList;
        private List<int> FinishList;
        private Action<int> UpdateProgress;

        private Action<int> Callback;

        private bool IsFinsih;

        public TaskLogic_PartUnlockLogic()
        {
            NeedList = new List<ItemInfo>();
            FinishList = new List<int>();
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
            Callback = null;
            IsFinsih = false;
        }

        private void InitTask()
        {
            // Completes immediately when the finished ids already match or exceed the needed items
            // by count, such as 3 needed and 3 finished. Only counts are compared, not which ids
            // they are.
            if (NeedList.Count <= FinishList.Count)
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

                // Ids above 100 are treated as part ids and get a PartUpgrade watcher that
                // receives the id as its part. Ids of 100 or less are cast directly to
                // ETaskConditionType.
                if (item.ItemId > 100)
                {
                    task = taskLogicModel.GetTask(ETaskConditionType.PartUpgrade);
                }
                else
                {
                    task = taskLogicModel.GetTask((ETaskConditionType)item.ItemId);
                }

                // When no watcher comes back for a type, that item is skipped and no child reports
                // it.
                if (task != null)
                {
                    // TaskId goes in as the child's first Init argument, which the children store
                    // as roleId or ignore.
                    task.Init(TaskId, item.ItemId, item.ItemCount, OnFinishTask);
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

            // Duplicate reports are ignored so that the finished count matches distinct ids.
            if (FinishList.Contains(taskId))
            {
                return;
            }

            FinishList.Add(taskId);

            if (UpdateProgress != null)
            {
                UpdateProgress(taskId);
            }

            // Example: with 3 needed items and two ids recorded, the method returns here; the
            // third distinct id sets IsFinsih and calls OnFinish.
            if (FinishList.Count < NeedList.Count)
            {
                return;
            }

            IsFinsih = true;
            OnFinish();
        }

        private void OnFinish()
        {
            if (Callback != null)
            {
                Callback(TaskId);
            }

            // The callback runs before Release, while TaskId is still set.
            GameEntry.Model.GetModel<TaskLogicModel>().Release(this);
        }
    }
}
