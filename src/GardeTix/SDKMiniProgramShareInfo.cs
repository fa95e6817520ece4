/*
 * Mini program share message. Beyond the common title, description and cover image, it carries a
 * fallback web URL, a program user name and a path. ToJsonString writes all of them under fixed
 * keys with the WXMiniProgramObject type.
 */
using UnityEngine;
using Utility;

namespace GardeTix
{
    /// <summary>
    /// 分享微信小程序消息数据结构
    /// 小程序消息封面图片大小不超过128k
    /// </summary>
    public class SDKMiniProgramShareInfo : SDKShareInfoBase
    {
        private EWXShareObjectType shareType = EWXShareObjectType.WXMiniProgramObject;
        public EWXShareScene shareScene = EWXShareScene.WXSceneSession;
        public string title = string.Empty;
        public string description = string.Empty;
        public string imagePath = string.Empty; // 小程序消息封面图片
        public string webpageUrl = string.Empty; // 兼容低版本的网页链接
        public string userName = string.Empty; // 小程序username
        public string path = string.Empty; // 小程序路径(带参数的)

        /// <summary>
        /// Writes ten keys in a fixed order, and because it bypasses the base, msg_method never
        /// appears. For example, with shareScene left at its default, Scene holds the integer value
        /// of WXSceneSession as a string.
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
            // webpageUrl is sent even when empty, so the receiver sees an empty WebpageUrl rather
            // than a missing key.
            AddMessage("WebpageUrl", webpageUrl);
            AddMessage("UserName", userName);
            AddMessage("Path", path);
            return JsonUtils.ToJson(m_message);
        }
    }
}
