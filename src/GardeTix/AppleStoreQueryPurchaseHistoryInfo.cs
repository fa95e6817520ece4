/*
 * Carries an App Store purchase-history query: the constructor fixes channel and message ID, one
 * setter stores a product ID string, and ToJsonString writes those three values into m_message and
 * serializes it.
 */
using Utility;

namespace GardeTix
{
    public class AppleStoreQueryPurchaseHistoryInfo : PlatformInfoBase
    {
        private string nonConsumptionProductId = string.Empty;

        public AppleStoreQueryPurchaseHistoryInfo() : base()
        {
            SetMsgChannel(EPlatformChannel.APPLESTORE);
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKQueryPurchaseHistory);
        }

        public void setNonConsumptionProductId(string productId)
        {
            nonConsumptionProductId = productId;
        }

        public string getNonConsumptionProductId()
        {
            return nonConsumptionProductId;
        }

        public override string ToJsonString()
        {
            AddMessage("msg_channel", ((int)GetMsgChannel()).ToString());
            AddMessage("msg_id", ((int)GetMsgID()).ToString());
            // Defaults to an empty string, so an unset ID is sent as an empty value rather than
            // left out.
            AddMessage("nonConsumptionProductId", nonConsumptionProductId);

            return JsonUtils.ToJson(m_message);
        }
    }
}
