namespace GameMain.Runtime
{
    /// <summary>
    /// Define table ids read as ints by ShopModel: seconds between interstitial ads on the first
    /// day and on later days.
    /// </summary>
    public static class DefCode
    {
        public const int ChaPingADDay1IntervalTime = 5;
        public const int ChaPingADDay2IntervalTime = 6;
    }

    /// <summary>
    /// Define table ids.
    /// </summary>
    public enum EDefine
    {
        FreeSpin = 12,
    }

    /// <summary>
    /// Define table ids read by the windows: the diamond price of a spin and of the offline
    /// reward's diamond choice.
    /// </summary>
    public enum DefineKEY
    {
        OffineDiamond = 9,
        SpinDiamond = 11,
    }
}
