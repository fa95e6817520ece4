/*
 * Task condition kinds: achievement conditions take 1 to 9, and daily-task conditions start at 30.
 */
namespace GameMain.Runtime
{
    public enum ETaskConditionType
    {
        /// <summary>
        /// None is implicitly zero, just below Coin at one.
        /// </summary>
        None,

        #region 成就条件

        Coin = 1,
        Diamond = 2,

        AccountLevel = 3,
        OnlineTotalTime = 4,

        RoleUnlock = 5,
        PartUpgrade = 6,

        UnlockRoleLogic = 7,
        UnlockPartLogic = 8,
        AnyTaskLogic = 9,

        #endregion

        #region 每日任务条件

        /// <summary>
        /// Marks the start of the daily-task range; its conditions follow as 31 to 33, leaving 10
        /// to 29 unused.
        /// </summary>
        EveryDayTaskBegin = 30,

        /// <summary>
        /// 广告
        /// </summary>
        EveryDayTask_WatchAD = 31,

        /// <summary>
        /// 部位满级
        /// </summary>
        EveryDayTask_PartFullLevel = 32,

        /// <summary>
        /// 技能满级
        /// </summary>
        EveryDayTask_SkillFullLevel = 33,
        #endregion
    }
}
