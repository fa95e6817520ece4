/*
 * Parameterless purchase-history request, sent by GoogleSDK after each SKU query reply.
 */
namespace GardeTix
{
    public class GoogleQueryPurchaseHistoryInfo : PlatformInfoBase
    {
        public GoogleQueryPurchaseHistoryInfo()
        {
            SetMsgChannel(EPlatformChannel.GOOGLE);
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKQueryPurchaseHistory);
        }
    }
}
