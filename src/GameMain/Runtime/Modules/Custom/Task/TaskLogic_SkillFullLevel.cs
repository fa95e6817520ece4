/*
 * A daily-task watcher that re-checks its item on the SkillFullLevel event; all of its behaviour
 * comes from TaskLogic_EveryDayBase.
 */
using Framework.Runtime;
using System;

namespace GameMain.Runtime.Modules.Custom.Task
{
    public class TaskLogic_SkillFullLevel : TaskLogic_EveryDayBase
    {
        protected override Enum EventId => EventID.SkillFullLevel;
    }
}
