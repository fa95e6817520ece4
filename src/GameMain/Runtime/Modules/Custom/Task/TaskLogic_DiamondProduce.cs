/*
 * Watches the account's diamonds. After Init it listens for RefreshDiamondProduce, and on each
 * event it asks AccountModel for the current diamond amount. Once that amount reaches NeedCount,
 * it marks itself finished, reports the Diamond condition type to the callback, and releases
 * itself to TaskLogicModel. ClearData unsubscribes the handler and drops the model reference.
 */
using Framework.Runtime;
using System;

namespace GameMain.Runtime.Modules.Custom.Task
{
    public class TaskLogic_DiamondProduce : TaskLogicData
    {
        public int RoleId { get; private set; }

        public ETaskConditionType TaskType { get; private set; }

        public double NeedCount { get; private set; }

        public Action<int> Callback { get; private set; }

        private AccountModel m_AccountModel;


        public TaskLogic_DiamondProduce()
        {
        }

        public override void Init(int roleId, int itemId, double needCount, Action<int> callback)
        {
            base.Init(roleId, itemId, needCount, callback);

            RoleId = roleId;
            // The type is fixed to Diamond, so the callback receives that enum value as an int
            // rather than an item id.
            TaskType = ETaskConditionType.Diamond;
            NeedCount = needCount;
            Callback = callback;
            IsFinish = false;

            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
            GameEntry.Event.Subscribe(UIEvent.RefreshDiamondProduce, OnMessage);
        }

        protected override void ClearData()
        {
            base.ClearData();

            RoleId = 0;
            NeedCount = 0;
            TaskType = ETaskConditionType.None;
            IsFinish = false;
            Callback = null;

            m_AccountModel = null;

            GameEntry.Event.Unsubscribe(UIEvent.RefreshDiamondProduce, OnMessage);
        }

        private void OnMessage(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshCoinProduce);
                return;
            }

            CheckTask();
        }

        private void CheckTask()
        {
            var currentDiamond = m_AccountModel.GetCurrentDiamond();
            // The comparison is inclusive: a current amount of 100 with a NeedCount of 100
            // finishes the task.
            if (currentDiamond < NeedCount)
            {
                return;
            }

            IsFinish = true;
            if (Callback != null)
            {
                Callback((int)TaskType);
            }

            // The callback runs before Release, while the task still holds its state.
            GameEntry.Model.GetModel<TaskLogicModel>().Release(this);
        }
    }
}
