namespace GameMain.Runtime
{
    /// <summary>
    /// Saved settings; the member's name is part of its save key.
    /// </summary>
    public enum EGameConfig
    {
        Language,
        UserAccount,
        FirstLauchTime,
        Music,
        Sfx,
        Vibra,
        AutoRotationSpeed,
        HasShowedStar,
    }
}
