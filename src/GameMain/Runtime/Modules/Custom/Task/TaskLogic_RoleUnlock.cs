/*
 * Polls RoleModel through a timer added in Init, instead of listening for an event. On each tick
 * it reports 1 to the callback when IsHaveLockRole is true and 0 otherwise. It never sets IsFinish
 * or releases itself, and ClearData is the only place the timer is removed.
 */
using Framework.Runtime;
using System;

namespace GameMain.Runtime.Modules.Custom.Task
{
    public class TaskLogic_RoleUnlock : TaskLogicData
    {
        public int ItemId { get; private set; }
        public double NeedCount { get; private set; }

        public Action<int> Callback { get; private set; }
        private RoleModel m_RoleModel;

        /// <summary>
        /// int.MinValue marks that no timer is active, so ClearData removes a timer only once.
        /// </summary>
        private int timerId = int.MinValue;

        public TaskLogic_RoleUnlock()
        {
        }

        public override void Init(int roleId, int itemId, double needCount, Action<int> callback)
        {
            base.Init(roleId, itemId, needCount, callback);

            ItemId = itemId;
            NeedCount = needCount;
            Callback = callback;
            IsFinish = false;

            m_RoleModel = GameEntry.Model.GetModel<RoleModel>();
            timerId = GameEntry.Timer.AddTimer(this, 1000, 0, OnMessage);
        }

        protected override void ClearData()
        {
            base.ClearData();
            NeedCount = 0;
            IsFinish = false;
            Callback = null;
            if (timerId != int.MinValue)
            {
                GameEntry.Timer.Remove(timerId);
                timerId = int.MinValue;
            }
        }

        private void OnMessage()
        {
            var isCan = m_RoleModel.IsHaveLockRole();
            FinishTask(isCan);
        }

        private void FinishTask(bool value)
        {
            if (Callback != null)
            {
                // Parents ignore 0, so repeated ticks only matter once the value turns 1.
                Callback(value ? 1 : 0);
            }
        }
    }
}
