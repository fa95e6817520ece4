/*
 * Init request message whose constructor only sets the SDKInit ID.
 */
using UnityEngine;

namespace GardeTix
{
    public class SDKInitInfoBase : PlatformInfoBase
    {
        public SDKInitInfoBase()
        {
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKInit);
        }
    }
}
