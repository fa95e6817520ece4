/*
 * Pay request for GoogleSDK.SDKPay, which rejects any other SDKPayInfoBase type; it carries the
 * order id and product id sent to the native manager.
 */
namespace GardeTix
{
    public class GooglePayInfo :SDKPayInfoBase
    {
        private string cpOrderId = string.Empty;
        private string productId = string.Empty;

        public GooglePayInfo()
        {
            SetMsgChannel(EPlatformChannel.GOOGLE);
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

        /// <summary>
        /// Writes channel and message id as integer strings, then cpOrderId and productId; a field
        /// whose setter never ran goes out as an empty string, so both setters must run before
        /// this.
        /// </summary>
        public override string ToJsonString()
        {
            AddMessage("msg_channel", ((int)GetMsgChannel()).ToString());
            AddMessage("msg_id", ((int)GetMsgID()).ToString());
            AddMessage("cpOrderId", cpOrderId);
            AddMessage("productId", productId);
            return Utility.JsonUtils.ToJson(m_message);
        }

    }
}
