/*
 * Describes a file share: the caller fills in the title, description, thumbnail path and
 * attachment path, and ToJsonString writes them with the WXFileObject type and the chosen scene.
 */
using UnityEngine;
using Utility;

namespace GardeTix
{
    public class SDKFileShareInfo : SDKShareInfoBase
    {
        private EWXShareObjectType shareType = EWXShareObjectType.WXFileObject;
        public EWXShareScene shareScene = EWXShareScene.WXSceneSession;
        public string title = string.Empty;
        public string description = string.Empty;
        public string imagePath = string.Empty; // 缩略图路径
        public string filePath = string.Empty; // 附件路径

        /// <summary>
        /// Does not call the base version, so msg_method is left out; a second call logs repeat-key
        /// errors for Title and the other field keys but still overwrites them.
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
            AddMessage("FilePath", filePath);
            return JsonUtils.ToJson(m_message);
        }
    }
}
