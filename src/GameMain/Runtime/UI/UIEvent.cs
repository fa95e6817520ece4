/*
 * UI event identifiers grouped by screen, numbered implicitly upward from 80000, below the EventID
 * range.
 */
namespace GameMain.Runtime
{
    public enum UIEvent
    {
        /// <summary>
        /// Each later member is one more than the previous, so LoadAssetFinish is 80001 and
        /// LogicError 80002; inserting one shifts all after it.
        /// </summary>
        None = 80000,
        LoadAssetFinish,
        
        #region 弹窗相关
        
        LogicError,

        #endregion

        #region 主页界面

        /// <summary>
        /// Home-screen events run 80003 to 80008.
        /// </summary>
        ShowSystemParts,
        ShowSkillSystem,
        ClickCoinButton,
        ClickGrowButton,
        ClickPartButton,
        ClickSkillButton,

        #endregion
        
        #region 角色系统

        /// <summary>
        /// Role-system events start here at 80009 and end at ClickRewardOffLine, 80024.
        /// </summary>
        SwitchRoleSystem,
        RefreshCoinProduceSpeed,
        RefreshCoinProduce,
        RefreshDiamondProduce,
        RefreshRole,
        RefreshRoleLevel,
        RefreshRoleGrowLevel,
        RefreshRoleQualityLevel,
        RefreshRoleLockStatus,
        RefreshPartLevel,
        RefreshPartFullLevel,
        RefreshPartProduce,
        RefreshPartUnlock,
        RefreshPartUnlockProgress,
        RefreshPartEquipStatus,
        ClickRewardOffLine,

        #endregion
        
        #region 目标系统
        
        /// <summary>
        /// Value 80025.
        /// </summary>
        RoleUnlockSuccess,
        ClickRewardEveryDayReward,

        #endregion
        
        #region 技能系统

        /// <summary>
        /// Skill-system events run 80027 to 80032.
        /// </summary>
        RefreshSkillUnlock,
        RefreshSkillUnlockProgress,
        RefreshSkillLevel,
        /// <summary>
        /// Shares its name with an EventID member but is a separate value, 80030 here against 90010
        /// there.
        /// </summary>
        RefreshOffineProduce,
        RefreshOffineTime,
        RefreshCoinClickProduce,
        
        #endregion
        
        #region 商店系统

        /// <summary>
        /// Shop events run 80033 to 80037.
        /// </summary>
        ClickBuyInShop,
        RefreshShop,
        ScrollShop,
        ClickRestoreInShop,
        RefreshRotationSpeed,
        
        #endregion
        
        #region 设置系统

        /// <summary>
        /// Settings events run 80038 to 80047.
        /// </summary>
        ClickSettingMusic,
        ClickSettingSfx,
        ClickSettingVibra,
        ClickSettingShare,
        ClickSettingScore,
        ClickSettingPrivate,
        ClickSettingSupport,
        ClickSettingHelp,
        ClickSettingReset,
        ClickSettingChangeLanguage,
        
        #endregion
        
        #region 特殊界面

        /// <summary>
        /// Value 80048; the special-screen group ends at ClickRoleRewardBtn, 80053.
        /// </summary>
        RefreshSpinCount,
        PlaySpin,

        DoubleValidTime,
        ClickDoubleSpeedVideo,
        ClickDoubleSpeedDiamond,

        ClickRoleRewardBtn,
        
        #endregion
        
        #region 引导系统

        /// <summary>
        /// Guide events run 80054 to 80057.
        /// </summary>
        GuideStart,
        GuideFinish,
        GuideClickTimeTravel,
        GuideCloseUI,

        #endregion
        
        #region SDK相关

        OnlineTotalTime,

        #endregion
        
        #region 遮罩系统

        /// <summary>
        /// Value 80059, with GuideMaskEnd at 80060.
        /// </summary>
        GuideMaskStart,
        GuideMaskEnd,

        #endregion

        /// <summary>
        /// Value 80061, outside any region.
        /// </summary>
        CloseUIGetItemWindow,
        
        #region 双倍广告系统
        
        RefreshDoubleAD,
        
        #endregion
        
        #region 每日任务
        
        /// <summary>
        /// Daily-task events run 80063 to 80065.
        /// </summary>
        ClickGetDayTaskReward,
        RefreshDayTask,
        RefreshDayTaskCompleteCount,
        
        #endregion
        
        #region 视觉系统

        /// <summary>
        /// Visual events run 80066 to 80073.
        /// </summary>
        RefreshLimitGift,
        CoinNotEnoughEvent,

        ShowRoleUnlockAnim,
        RefreshLimitGiftTime,
        FlyCoinAnimation,
        FlyDiamondAnimation,
        RefreshBuyLimitGiftTime,
        CameraScreen,

        #endregion
        
        #region 改造系统
        
        /// <summary>
        /// Value 80074, with RefitStatus at 80075.
        /// </summary>
        RefitBuyCount,
        RefitStatus,
        
        #endregion

        /// <summary>
        /// Last member, value 80076.
        /// </summary>
        ResetGame,
    }
}
