/*
 * Request built by GoogleSDK.SDKQuerySkuDetails asking the native manager for details of the
 * listed products.
 */
namespace GardeTix
{
    public class GoogleQuerySkuDetailsInfo : PlatformInfoBase
    {
        private string pIdList = string.Empty;
        public GoogleQuerySkuDetailsInfo()
        {
            SetMsgChannel(EPlatformChannel.GOOGLE);
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKQuerySkuDetails);
        }

        public void setProductIdList(string productidlist)
        {
            pIdList = productidlist;
        }

        public string getProductIdList()
        {
            return pIdList;
        }

        /// <summary>
        /// pIdList is the comma-joined string built by the caller, e.g. ids 3 and 7 arrive as
        /// "3,7"; it is sent as one value and never split here.
        /// </summary>
        public override string ToJsonString()
        {
            AddMessage("msg_channel", ((int)GetMsgChannel()).ToString());
            AddMessage("msg_id", ((int)GetMsgID()).ToString());
            AddMessage("pIdList", pIdList);
            return Utility.JsonUtils.ToJson(m_message);
        }
    }
}
