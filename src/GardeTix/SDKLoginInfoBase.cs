/*
 * Login request message whose constructor only sets the SDKLogin ID; channel and method keep their
 * defaults.
 */
using UnityEngine;

namespace GardeTix
{
    public class SDKLoginInfoBase : PlatformInfoBase
    {
        /// <summary>
        /// 渠道登录
        /// </summary>
        public SDKLoginInfoBase()
        {
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKLogin);
        }
    }
}
