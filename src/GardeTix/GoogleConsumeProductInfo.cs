/*
 * Message asking the native platform manager to consume a purchased product, identified by the
 * order id given to setCpOrderId.
 */
namespace GardeTix
{
    public class GoogleConsumeProductInfo : PlatformInfoBase
    {
        private string cpOrderId = string.Empty;
        public GoogleConsumeProductInfo()
        {
            SetMsgChannel(EPlatformChannel.GOOGLE);
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKConsumeProduct);
        }

        public void setCpOrderId(string cporderid)
        {
            cpOrderId = cporderid;
        }

        public string getCpOrderId()
        {
            return cpOrderId;
        }

        /// <summary>
        /// Writes channel and message id as integer strings plus cpOrderId, so the order id must be
        /// set before this runs; an unset id goes out as an empty string.
        /// </summary>
        public override string ToJsonString()
        {
            AddMessage("msg_channel", ((int)GetMsgChannel()).ToString());
            AddMessage("msg_id", ((int)GetMsgID()).ToString());
            AddMessage("cpOrderId", cpOrderId);
            return Utility.JsonUtils.ToJson(m_message);
        }

    }
}
