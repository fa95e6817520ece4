/*
 * Packs an App Store SKU details query into JSON: channel and message ID are fixed in the
 * constructor, and the product ID list travels as a single string under the key pIdList.
 */
using Utility;

namespace GardeTix
{
    public class AppleStoreQuerySkuDetailsInfo : PlatformInfoBase
    {
        private string pIdList = string.Empty;

        public AppleStoreQuerySkuDetailsInfo() :base()
        {
            SetMsgChannel(EPlatformChannel.APPLESTORE);
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKQuerySkuDetails);
        }

        /// <summary>
        /// The list is stored exactly as given, with no splitting or checking here.
        /// </summary>
        public void setProductIdList(string productidlist)
        {
            pIdList = productidlist;
        }

        public string getProductIdList()
        {
            return pIdList;
        }

        public override string ToJsonString()
        {
            AddMessage("msg_channel", ((int) GetMsgChannel()).ToString());
            AddMessage("msg_id", ((int) GetMsgID()).ToString());
            AddMessage("pIdList", pIdList);

            return JsonUtils.ToJson(m_message);
        }
    }
}
