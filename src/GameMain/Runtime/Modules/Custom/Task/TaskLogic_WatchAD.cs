/*
 * A daily-task watcher that re-checks its item on the PlayAdvertFinish event, relying entirely on
 * TaskLogic_EveryDayBase.
 */
using Framework.Runtime;
using System;

namespace GameMain.Runtime.Modules.Custom.Task
{
    public class TaskLogic_WatchAD : TaskLogic_EveryDayBase
    {
        protected override Enum EventId => EventID.PlayAdvertFinish;
    }
}
