/*
 * Video share message that pairs a thumbnail link with a video URL, written with the WXVideoObject
 * type. shareScene is a public field, and nothing here rejects a scene the summary excludes, so
 * that check rests with the caller or the receiver.
 */
using UnityEngine;
using Utility;

namespace GardeTix
{
    /// <summary>
    /// 视频消息只能分享到好友，不能分享到朋友圈
    /// 也就是说 shareScene 不能选择为WXSceneTimeline。
    /// <br>视频不能使用 https 协议 </br>
    /// <br>视频大小不能超过 10M </br>
    /// <br>视频链接长度限制在 800 字节以内 </br>
    /// </summary>
    public class SDKVideoShareInfo : SDKShareInfoBase
    {
        private EWXShareObjectType shareType = EWXShareObjectType.WXVideoObject;
        public EWXShareScene shareScene = EWXShareScene.WXSceneSession;
        public string title = string.Empty;
        public string description = string.Empty;
        public string imagePath = string.Empty; // 缩略图链接
        public string videoUrl = string.Empty; // 视频审核链接,提供给客服审核

        /// <summary>
        /// Does not call the base serialisation, so msg_method is absent; after the first call
        /// every key already exists, and further calls log repeat-key errors while still updating
        /// the values.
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
            AddMessage("VideoUrl", videoUrl);
            return JsonUtils.ToJson(m_message);
        }
    }

}
