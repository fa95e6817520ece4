namespace GameMain.Runtime
{
    /// <summary>
    /// Where an item grant came from; Max means unknown.
    /// </summary>
    public enum EItemSource
    {
        Shop,
        Shop_RMB,
        Spin,
        Guide,
        EveryDayReward,
        DayTask,
        Box,
        Max,
    }
}
