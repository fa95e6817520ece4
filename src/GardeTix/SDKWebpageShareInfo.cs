/*
 * Webpage share message carrying a thumbnail path and a page URL, written with the WXWebpageObject
 * type and the chosen scene.
 */
using UnityEngine;
using Utility;

namespace GardeTix
{
    public class SDKWebpageShareInfo : SDKShareInfoBase
    {
        private EWXShareObjectType shareType = EWXShareObjectType.WXWebpageObject;
        public EWXShareScene shareScene = EWXShareScene.WXSceneSession;
        public string title = string.Empty;
        public string description = string.Empty;
        public string imagePath = string.Empty;
        public string webpageUrl = string.Empty;

        /// <summary>
        /// Uses the same key layout as the video share, with WebpageUrl in place of VideoUrl;
        /// msg_method is never written because the base version isn't called.
        /// </summary>
        public override string ToJsonString()
        {
            AddMessage("msg_channel", ((int)GetMsgChannel()).ToString());
            AddMessage("msg_id", ((int)GetMsgID()).ToString());
            AddMessage("ObjectType", ((int)shareType).ToString());
            AddMessage("Scene", ((int)shareScene).ToString());
            AddMessage("Title", title);
            AddMessage("Description", description);
            AddMessage("ImagePath", imagePath);
            AddMessage("WebpageUrl", webpageUrl);
            return JsonUtils.ToJson(m_message);
        }
    }
}
