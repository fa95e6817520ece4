/*
 * Logic-layer error codes numbered implicitly from None at zero to RoleNotFullLevel at 11;
 * inserting a member renumbers later ones.
 */
namespace GameMain.Runtime
{
    public enum LogicError
    {
        None,

        PartLock,
        PartFullLevel,

        CoinNotEnough,
        DiamondNotEnough,

        CoinUnlockInvalid,
        DiamondUnlockInvalid,

        RoleCreateFailed,

        // 成就技能
        SkillLockStatus,
        SkillFullLevel,

        DoubleSpeedTimeFull,
        
        RoleNotFullLevel,
    }
}
