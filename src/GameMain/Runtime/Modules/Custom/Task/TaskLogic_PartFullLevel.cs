/*
 * A daily-task watcher that re-checks its item on the PartFullLevel event; all of its behaviour
 * comes from TaskLogic_EveryDayBase.
 */
using Framework.Runtime;
using System;

namespace GameMain.Runtime.Modules.Custom.Task
{
    public class TaskLogic_PartFullLevel : TaskLogic_EveryDayBase
    {
        protected override Enum EventId => EventID.PartFullLevel;
    }
}
