/*
 * Text share message that carries a text body and a thumbnail path besides the title and
 * description, written with the WXTextObject type.
 */
using UnityEngine;
using Utility;

namespace GardeTix
{
    public class SDKTextShareInfo : SDKShareInfoBase
    {
        private EWXShareObjectType shareType = EWXShareObjectType.WXTextObject;
        public EWXShareScene shareScene = EWXShareScene.WXSceneSession;
        public string title = string.Empty;
        public string text = string.Empty; // 描述支持换行
        public string description = string.Empty;
        public string imagePath = string.Empty; // 缩略图路径

        /// <summary>
        /// Skips the base version, so msg_method is absent; Text is added between Title and
        /// Description, and repeat calls log duplicate-key errors while updating the values.
        /// </summary>
        public override string ToJsonString()
        {
            AddMessage("msg_channel", ((int)GetMsgChannel()).ToString());
            AddMessage("msg_id", ((int)GetMsgID()).ToString());
            AddMessage("ObjectType", ((int)shareType).ToString());
            AddMessage("Scene", ((int)shareScene).ToString());
            AddMessage("Title", title);
            AddMessage("Text", text);
            AddMessage("Description", description);
            AddMessage("ImagePath", imagePath);
            return JsonUtils.ToJson(m_message);
        }
    }
}
