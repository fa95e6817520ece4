namespace GameMain.Runtime
{
    /// <summary>
    /// Language table ids of common messages; ints, because Toast and the warnings take ids.
    /// Common is the plain count text that the shop items also show with id 1.
    /// </summary>
    public static class ELanguage
    {
        public const int Common = 1;
        public const int FriendlyTip = 8;
        public const int NoNetworkMsg = 10;
        public const int NoAd = 11;
        public const int CanAdvancedMsg = 12;
    }

    /// <summary>
    /// Language table ids used by the spin and welcome-back windows.
    /// </summary>
    public enum LanguageKey
    {
        Spin_free = 15,
        Spin_free2 = 16,
        Common3 = 17,
    }
}
