/*
 * Upload request message whose constructor only sets the SDKUpload ID.
 */
using UnityEngine;

namespace GardeTix
{
    public class SDKUploadInfoBase : PlatformInfoBase
    {
        public SDKUploadInfoBase()
        {
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKUpload);
        }
    }
}
