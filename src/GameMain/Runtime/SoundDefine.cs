namespace GameMain.Runtime
{
    /// <summary>
    /// Sound table ids; None plays nothing.
    /// </summary>
    public enum SoundDefine
    {
        None = 0,
        ButtonClick = 1,
        GameBG = 2,
        Loading = 3,
        Get = 4,
        SkillLevelFull = 5,
        Part50Percent = 6,
        Part100Percent = 7,
        SystemComplete = 8,
        RoleComplete = 9,
        NewRoleUnLock = 10,
        Hello = 11,
        GoodMorning = 12,
        GoodEvening = 13,
        EnergyNotEnough = 14,
        Compose = 15,
        ClickRandomGift = 16,
        Spin = 17,
    }

    /// <summary>
    /// Sound table ids played at a position of a window's animation.
    /// </summary>
    public enum SoundPosDefine
    {
        Spin_Spin = 18,
    }

    /// <summary>
    /// Red-dot kinds a button or toggle can show; None shows none.
    /// </summary>
    public enum RedDotDefine
    {
        None = 0,
    }
}
