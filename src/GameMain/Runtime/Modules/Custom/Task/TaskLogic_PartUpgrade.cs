/*
 * Watches one part's level. After Init it listens for RefreshPartLevel, keeps only events whose
 * first data value equals PartId, and then asks PartsModel for that part's current level. When the
 * level reaches NeedCount, it marks itself finished, passes PartId to the callback, and releases
 * itself to TaskLogicModel. ClearData unsubscribes.
 */
using Framework.Runtime;
using System;

namespace GameMain.Runtime.Modules.Custom.Task
{
    public class TaskLogic_PartUpgrade : TaskLogicData
    {
        public int RoleId { get; private set; }
        public int PartId { get; private set; }
        public double NeedCount { get; private set; }

        public Action<int> Callback { get; private set; }

        public TaskLogic_PartUpgrade()
        {
        }

        public override void Init(int roleId, int partId, double needCount, Action<int> callback)
        {
            base.Init(roleId,partId, needCount, callback);

            RoleId = roleId;
            PartId = partId;
            NeedCount = needCount;
            Callback = callback;
            IsFinish = false;

            GameEntry.Event.Subscribe(UIEvent.RefreshPartLevel, OnMessage);
        }

        protected override void ClearData()
        {
            base.ClearData();
            RoleId = 0;
            PartId = 0;
            NeedCount = 0;
            IsFinish = false;
            Callback = null;

            GameEntry.Event.Unsubscribe(UIEvent.RefreshPartLevel, OnMessage);
        }

        private void OnMessage(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshPartLevel);
                return;
            }

            // The event must carry EventData<int, int>, whose DataT is compared with PartId; any
            // other payload type is logged and dropped.
            var ed = eventArgs as EventData<int, int>;
            if (ed == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.RefreshPartLevel);
                return;
            }

            // IsFinish stops a second callback if another event arrives after completion.
            if (PartId != ed.DataT || IsFinish)
            {
                return;
            }

            CheckTask();
        }

        private void CheckTask()
        {
            var partsModel = GameEntry.Model.GetModel<PartsModel>();
            var partData = partsModel.Get(PartId);
            if (partData == null)
            {
                GameEntry.Logger.Error("无效的部件Id {0}", PartId);
                return;
            }

            // The level is cast to ulong before being compared with the double NeedCount. Example:
            // level 10 with a NeedCount of 10 finishes, while level 9 does not.
            if ((ulong)partData.CurrentLevel < NeedCount)
            {
                return;
            }

            IsFinish = true;
            if (Callback != null)
            {
                Callback(PartId);
            }

            GameEntry.Model.GetModel<TaskLogicModel>().Release(this);
        }
    }
}
