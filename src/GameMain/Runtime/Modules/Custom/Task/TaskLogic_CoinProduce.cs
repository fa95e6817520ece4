/*
 * Completes a task once the current coin balance reaches a target. Init records the role, target
 * and callback, and subscribes to RefreshCoinProduce. Each such event re-checks the balance. On
 * success, the task marks itself finished, reports its condition type through the callback and
 * releases itself to TaskLogicModel. ClearData resets the fields and drops the subscription.
 */
using Framework.Runtime;
using System;

namespace GameMain.Runtime.Modules.Custom.Task
{
    /// <summary>
    /// 任务类型逻辑对象, 金币产量
    /// </summary>
    public class TaskLogic_CoinProduce : TaskLogicData
    {
        private AccountModel m_AccountModel;

        public TaskLogic_CoinProduce()
        {
        }

        public int RoleId { get; private set; }
        public ETaskConditionType TaskType { get; private set; }
        public double NeedCount { get; private set; }
        public Action<int> Callback { get; private set; }

        public override void Init(int roleId, int itemId, double needCount, Action<int> callback)
        {
            base.Init(roleId, itemId, needCount, callback);

            RoleId = roleId;
            TaskType = ETaskConditionType.Coin;
            NeedCount = needCount;
            Callback = callback;
            IsFinish = false;

            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();

            // The condition is checked only when RefreshCoinProduce arrives, not here at Init.
            GameEntry.Event.Subscribe(UIEvent.RefreshCoinProduce, OnMessage);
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

            // The subscription made in Init is dropped here.
            GameEntry.Event.Unsubscribe(UIEvent.RefreshCoinProduce, OnMessage);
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
            // With NeedCount 500, a balance of 499 keeps waiting, while 500 or more completes the
            // task.
            var currentCoin = m_AccountModel.GetCurrentCoin();
            if (currentCoin < NeedCount)
            {
                return;
            }

            IsFinish = true;

            if (Callback != null)
            {
                // The callback receives ETaskConditionType.Coin as an int.
                Callback.Invoke((int)TaskType);
            }

            // After completing, the task hands itself back to TaskLogicModel.
            GameEntry.Model.GetModel<TaskLogicModel>().Release(this);
        }
    }
}
