/*
 * Skill kinds; None is zero, so an unset field reads None.
 */
namespace GameMain.Runtime
{
    public enum ESkillType
    {
        None,
        OffLineProduce,
        OffLineTime,
        ClickCoinProduce,
        PartSkillLevel,
    }
}
