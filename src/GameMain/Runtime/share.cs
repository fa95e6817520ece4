/*
 * Money trade directions and money kinds, each with None as zero.
 */
namespace GameMain.Runtime
{
    public enum EMoneyTradeType
    {
        None,
        Produce,
        Cost,
    }

    public enum EMoneyType
    {
        None,
        Coin,
        Diamond,
        Video,
        RMB,
    }
}
