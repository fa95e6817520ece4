/*
 * Image share message following the pattern of the other share types, with only a title,
 * description and image path beyond the header, ObjectType and Scene keys.
 */
using UnityEngine;
using Utility;

namespace GardeTix
{
    public class SDKImageShareInfo : SDKShareInfoBase
    {
        private EWXShareObjectType shareType = EWXShareObjectType.WXImageObject;
        public EWXShareScene shareScene = EWXShareScene.WXSceneSession;
        public string title = string.Empty;
        public string description = string.Empty;
        public string imagePath = string.Empty; // 网络图并非必须

        /// <summary>
        /// Empty strings are sent as they are, so an unset image path still produces an ImagePath
        /// key with an empty value.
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
            return JsonUtils.ToJson(m_message);
        }
    }
}
