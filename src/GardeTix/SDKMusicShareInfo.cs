/*
 * Music share message that pairs a thumbnail path with a music URL; ToJsonString writes them after
 * the common header, ObjectType, Scene, title and description keys.
 */
using UnityEngine;
using Utility;

namespace GardeTix
{
    /// <summary>
    /// 分享音乐消息结构
    /// 建议缩略图大小不超过128K
    /// </summary>
    public class SDKMusicShareInfo : SDKShareInfoBase
    {
        private EWXShareObjectType shareType = EWXShareObjectType.WXMusicObject;
        public EWXShareScene shareScene = EWXShareScene.WXSceneSession;
        public string title = string.Empty;
        public string description = string.Empty;
        //缩略图大小不超过128K，超过此大小将会引发微信其他错误
        public string imagePath = string.Empty; // 缩略图路径
        //gif 为多帧缩略图，根据情况可以用gif
        public string musicUrl = string.Empty; // 音乐链接

        /// <summary>
        /// Overrides without calling the base, so msg_method is absent; each call rewrites the same
        /// keys, logging repeat-key errors after the first call.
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
            // MusicUrl is the only key this type adds beyond the fields every share type writes.
            AddMessage("MusicUrl", musicUrl);
            return JsonUtils.ToJson(m_message);
        }
    }

}
