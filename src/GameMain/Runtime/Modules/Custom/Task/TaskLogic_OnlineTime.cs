/*
 * Watches total online time. It listens for the OnlineTotalTime event that
 * AccountData.UpdateOnlineTime fires and reads the total from AccountModel. Once the total reaches
 * NeedCount, it reports ItemId to the callback and releases itself to TaskLogicModel. ClearData
 * unsubscribes and drops its references.
 */
using Framework.Runtime;
using System;

namespace GameMain.Runtime.Modules.Custom.Task
{
    public class TaskLogic_OnlineTime : TaskLogicData
    {
        public int ItemId { get; private set; }
        public double NeedCount { get; private set; }

        public Action<int> Callback { get; private set; }

        private AccountModel m_AccountModel;

        public TaskLogic_OnlineTime()
        {
        }

        public override void Init(int roleId, int itemId, double needCount, Action<int> callback)
        {
            base.Init(roleId, itemId, needCount, callback);

            ItemId = itemId;
            NeedCount = needCount;
            Callback = callback;
            IsFinish = false;

            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
            GameEntry.Event.Subscribe(UIEvent.OnlineTotalTime, OnMessage);
        }

        protected override void ClearData()
        {
            base.ClearData();
            NeedCount = 0;
            IsFinish = false;
            Callback = null;
            m_AccountModel = null;
            GameEntry.Event.Unsubscribe(UIEvent.OnlineTotalTime, OnMessage);
        }

        private void OnMessage(object sender, GameEventArgs eventArgs)
        {
            // Events with null args are logged and skipped without checking the time.
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshPartLevel);
                return;
            }

            var onlineTime = m_AccountModel.GetOnlineTotalTime();
            // The check is inclusive and uses the units of OnlineTotalTime. Example: a NeedCount
            // of 600 finishes once the total is 600 or more.
            if (onlineTime >= NeedCount)
            {
                FinishTask();
            }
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
