/*
 * Base for every share message; its constructor sets the SDKShare ID, and derived share types keep
 * that ID.
 */
using UnityEngine;

namespace GardeTix
{
    /// <summary>
    /// 分享信息基类
    /// </summary>
    public class SDKShareInfoBase : PlatformInfoBase
    {
        public SDKShareInfoBase() { 
            SetMsgID(EPlatformMsgID.eInfoMsgID_SDKShare);
        }
    }
}
