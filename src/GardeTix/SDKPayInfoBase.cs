/*
 * Payment request message; it only fixes the SDKPay ID, and callers add fields with AddMessage.
 */
using UnityEngine;

namespace GardeTix
{
    /// <summary>
    /// 支付信息基类
    /// </summary>
    public class SDKPayInfoBase : PlatformInfoBase
    {
        public SDKPayInfoBase() {
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKPay);
        }
    }

}
