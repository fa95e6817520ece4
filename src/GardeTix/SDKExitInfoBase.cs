/*
 * Exit request message whose only setup is the SDKExit message ID; the channel stays 0 unless set.
 */
using UnityEngine;

namespace GardeTix
{
    public class SDKExitInfoBase : PlatformInfoBase
    {
        public SDKExitInfoBase() {
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKExit);
        }
    }
}
