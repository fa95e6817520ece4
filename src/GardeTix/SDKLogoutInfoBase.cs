/*
 * Logout request message whose constructor only sets the SDKLogout ID; channel and method keep
 * their defaults.
 */
using UnityEngine;

namespace GardeTix
{
    public class SDKLogoutInfoBase : PlatformInfoBase
    {
        /// <summary>
        /// 渠道退出登录
        /// </summary>
        public SDKLogoutInfoBase() {
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKLogout);
        }
    }
}
