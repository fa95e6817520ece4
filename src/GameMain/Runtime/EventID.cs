/*
 * Game event identifiers grouped by feature, with values from 90000 upward, which keeps them apart
 * from the UIEvent and NetEvent ranges.
 */
namespace GameMain.Runtime
{
    public enum EventID
    {
        /// <summary>
        /// Members through 90022 carry explicit values; later ones count up by one from the
        /// previous member.
        /// </summary>
        None = 90000,
        UpdateCoinProduceSpeed = 90001,

        UpdatePartLevel = 90002,
        UpdateClickCoinProduce = 90003,

        UpdateRoleLevel = 90004,

        BuyRoleByCoin = 90005,
        BuyRoleByDiamond = 90006,

        AddItem = 90007,
        UpgradeSkill = 90008,
        RefreshPartSkillLevel = 90009,

        RefreshOffineProduce = 90010,
        RefreshOffineTime = 90011,

        LoadHumanMesh = 90012,
        LoadHumanMeshFinish = 90013,

        ClearGameData = 90014,

        PauseGame = 90015,
        ResumeGame = 90016,
        
        Recharge = 90017,
        RechargeSuccess = 90018,

        PlayHumanAnim = 90019,
        
        Spin = 90020,
        GetSpinReward = 90021,

        #region 逻辑层传递给原生交互层的通知

        /// <summary>
        /// 播放插屏广告
        /// </summary>
        PlayInterstitialAd = 90022,

        /// <summary>
        /// 广告开始
        /// </summary>
        PlayAdvertStart,

        /// <summary>
        /// 广告结束
        /// </summary>
        PlayAdvertFinish,

        /// <summary>
        /// Numbered implicitly: PlayAdvertStart is 90023 and PlayAdvertFinish 90024, so this is
        /// 90025; inserting a member above shifts every later value.
        /// </summary>
        LogoVideoFinish,
        LogoVideoDestory,

        #endregion
        
        #region 角色进阶
        
        /// <summary>
        /// 角色进阶
        /// </summary>
        RoleAdvanced,

        /// <summary>
        /// 角色进阶镜头特效
        /// </summary>
        RoleAdvancedShow,

        /// <summary>
        /// With RoleAdvanced at 90027 and RoleAdvancedShow at 90028, this is 90029.
        /// </summary>
        RoleAdvancedFinsih,
        RoleAdvancedShowFinish,

        #endregion

        #region 零点下发

        /// <summary>
        /// Value 90031.
        /// </summary>
        RefreshOnZero,

        #endregion

        #region 成就条件

        /// <summary>
        /// Value 90032, and SkillFullLevel 90033; same names in ETaskConditionType and LogicError
        /// are separate values.
        /// </summary>
        PartFullLevel,
        SkillFullLevel,

        #endregion

        /// <summary>
        /// Value 90034, with the two refit events after it at 90035 and 90036.
        /// </summary>
        BuyRefitPart,
        RefitPartEquip,
        RefitPartUnload, 
    }
}
