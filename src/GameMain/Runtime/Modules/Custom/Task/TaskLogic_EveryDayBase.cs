/*
 * Base class for daily-task watchers. A subclass picks the event through EventId, Init subscribes
 * OnMessage to it, and each event asks DayTaskModel whether ItemId is done. On completion the
 * watcher reports ItemId to the callback and releases itself to TaskLogicModel. In every case it
 * then fires RefreshDayTask, and ClearData unsubscribes from the same EventId.
 */
using Framework.Runtime;
using System;

namespace GameMain.Runtime.Modules.Custom.Task
{
    public abstract class TaskLogic_EveryDayBase : TaskLogicData
    {
        public int ItemId { get; private set; }
        public double NeedCount { get; private set; }

        public Action<int> Callback { get; private set; }

        protected DayTaskModel dayTaskModel;

        /// <summary>
        /// This must return the same value at Init and at ClearData, or the unsubscribe will miss
        /// the handler.
        /// </summary>
        protected abstract Enum EventId { get; }

        public override void Init(int roleId, int itemId, double needCount, Action<int> callback)
        {
            base.Init(roleId, itemId, needCount, callback);

            ItemId = itemId;
            NeedCount = needCount;
            Callback = callback;
            IsFinish = false;

            dayTaskModel = GameEntry.Model.GetModel<DayTaskModel>();
            GameEntry.Event.Subscribe(EventId, OnMessage);
        }

        protected override void ClearData()
        {
            base.ClearData();
            NeedCount = 0;
            IsFinish = false;
            Callback = null;
            dayTaskModel = null;

            GameEntry.Event.Unsubscribe(EventId, OnMessage);
        }

        protected virtual void OnMessage(object sender, GameEventArgs eventArgs)
        {
            if (dayTaskModel.CheckFinish(ItemId))
            {
                FinishTask();
            }

            // This fires after the check even when the task was just released, so listeners still
            // get RefreshDayTask.
            GameEntry.Event.Fire(this, UIEvent.RefreshDayTask );
        }

        private void FinishTask()
        {
            IsFinish = true;
            if (Callback != null)
            {
                Callback(ItemId);
            }

            GameEntry.Model.GetModel<TaskLogicModel>().Release(this);
        }
    }
}
