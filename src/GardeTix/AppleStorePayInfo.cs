/*
 * Builds the App Store purchase request message: the constructor fixes the channel and pay message
 * ID, the setters store the order and product IDs, and ToJsonString adds all four as string
 * entries to the inherited m_message map before serializing it.
 */
using Utility;

namespace GardeTix
{
    public class AppleStorePayInfo : SDKPayInfoBase
    {
        private string cpOrderId = string.Empty;
        private string productId = string.Empty;

        public AppleStorePayInfo() :base()
        {
            SetMsgChannel(EPlatformChannel.APPLESTORE);
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKPay);
        }

        public void setCpOrderId(string cporderid)
        {
            cpOrderId = cporderid;
        }

        public string getCpOrderId()
        {
            return cpOrderId;
        }

        public void setProductId(string productid)
        {
            productId = productid;
        }

        public string getProductId()
        {
            return productId;
        }

        public override string ToJsonString()
        {
            // Enums are cast to int, so the JSON carries numeric codes rather than names.
            AddMessage("msg_channel", ((int)GetMsgChannel()).ToString());
            AddMessage("msg_id", ((int)GetMsgID()).ToString());
            AddMessage("cpOrderId", cpOrderId);
            AddMessage("productId", productId);

            return JsonUtils.ToJson(m_message);
        }
    }
}
