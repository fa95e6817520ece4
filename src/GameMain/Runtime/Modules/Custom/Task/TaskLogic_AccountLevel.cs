/*
 * Completes a goal once the summed level reported by PartsModel reaches NeedCount. Init stores the
 * target and callback and subscribes OnMessage to the part-level refresh event. Each event
 * re-reads the total, and on reaching the target FinishTask marks the object finished, passes
 * ItemId to the callback and hands the object back to TaskLogicModel.
 */
using Framework.Runtime;
using System;

namespace GameMain.Runtime.Modules.Custom.Task
{
    /// <summary>
    /// 任务类型逻辑对象, 达到指定的账号等级
    /// </summary>
    public class TaskLogic_AccountLevel : TaskLogicData
    {
        private PartsModel m_PartModel;

        public TaskLogic_AccountLevel()
        {
        }

        public int ItemId { get; private set; }
        public double NeedCount { get; private set; }
        public Action<int> Callback { get; private set; }

        public override void Init(int roleId, int itemId, double needCount, Action<int> callback)
        {
            base.Init(roleId, itemId, needCount, callback);

            ItemId = itemId;
            NeedCount = needCount;
            Callback = callback;
            IsFinish = false;

            m_PartModel = GameEntry.Model.GetModel<PartsModel>();

            // The current total is not checked here, so a target that is already met is only
            // noticed on the next refresh event.
            GameEntry.Event.Subscribe(UIEvent.RefreshPartLevel, OnMessage);
        }

        protected override void ClearData()
        {
            base.ClearData();
            NeedCount = 0;
            IsFinish = false;
            Callback = null;
            m_PartModel = null;

            // Unsubscribing stops a cleared object, whose m_PartModel is now null, from handling
            // later refresh events.
            GameEntry.Event.Unsubscribe(UIEvent.RefreshPartLevel, OnMessage);
        }

        private void OnMessage(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshPartLevel);
                return;
            }

            var totalLevel = m_PartModel.GetTotalLevel();
            // Example: with NeedCount 30, a total of 30 finishes the task, while 29 waits for
            // another event.
            if (totalLevel >= NeedCount)
            {
                FinishTask();
            }
        }

        /// <summary>
        /// 完成任务
        /// </summary>
        private void FinishTask()
        {
            // This is set before the callback so that a parent releasing its unfinished children
            // from inside Callback skips this object, which releases itself below.
            IsFinish = true;

            if (Callback != null)
            {
                Callback.Invoke(ItemId);
            }

            GameEntry.Model.GetModel<TaskLogicModel>().Release(this);
        }
    }
}
