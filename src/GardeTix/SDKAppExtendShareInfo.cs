/*
 * Builds the share request for the WXAppExtendObject type: the caller sets the public fields, then
 * ToJsonString copies them into the message dictionary under fixed keys and serialises it.
 */
using UnityEngine;
using Utility;

namespace GardeTix
{
    public class SDKAppExtendShareInfo : SDKShareInfoBase
    {
        private EWXShareObjectType shareType = EWXShareObjectType.WXAppExtendObject;
        public EWXShareScene shareScene = EWXShareScene.WXSceneSession;
        public string title = string.Empty;
        public string description = string.Empty;
        public string imagePath = string.Empty; // 缩略图路径
        public string filePath = string.Empty; // 附件路径
        public string extInfo = string.Empty;

        /// <summary>
        /// Replaces the base serialisation rather than extending it, so msg_method is not written.
        /// The field keys are not among the three exempt header keys, so a second call logs a
        /// repeat-key error for each field, while the new values still win.
        /// </summary>
        public override string ToJsonString()
        {
            AddMessage("msg_channel", ((int)GetMsgChannel()).ToString());
            AddMessage("msg_id", ((int)GetMsgID()).ToString());
            // shareType is private and fixed by its initializer, so every instance reports the
            // same object type; enums are sent as their integer values.
            AddMessage("ObjectType", ((int)shareType).ToString());
            AddMessage("Scene", ((int)shareScene).ToString());
            AddMessage("Title", title);
            AddMessage("Description", description);
            AddMessage("ImagePath", imagePath);
            AddMessage("FilePath", filePath);
            AddMessage("ExtInfo", extInfo);
            return JsonUtils.ToJson(m_message);
        }
    }
}
