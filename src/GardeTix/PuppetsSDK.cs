/*
 * Channel-less adapter used on non-mobile platforms and as the fallback for unmatched channels. It
 * never talks to a native manager: init, login and pay each answer immediately with errorCode 0,
 * and login reports the device's unique identifier as the account.
 */
using System.Collections.Generic;
using GameMain.Runtime;
using UnityEngine;

namespace GardeTix
{
    public class PuppetsSDK : PlatformSDK
    {
        public PuppetsSDK()
        {
            m_platformChannel = EPlatformChannel.NONE;
        }

 

        /// <summary>
        /// A reply is built only when a callback is given; a null callback makes init, login and
        /// pay do nothing.
        /// </summary>
        public override void SDKInit(PlatformCallbackWithString callback, SDKInitInfoBase initInfo)
        {
            if (callback != null)
            {
                Dictionary<string, string> returnData = new Dictionary<string, string>();
                returnData.Add("errorCode", 0.ToString());
                returnData.Add("errorMessage", "success");
                returnData.Add("msg_channel", ((int)m_platformChannel).ToString());
                callback(Utility.JsonUtils.ToJson(returnData));
            }
        }

        public override void SDKLogin(PlatformCallbackWithString callback, SDKLoginInfoBase loginInfo)
        {
            if (callback != null)
            {
                Dictionary<string, string> returnData = new Dictionary<string, string>();
                returnData.Add("errorCode", 0.ToString());
                returnData.Add("errorMessage", "success");
                returnData.Add("msg_channel", ((int)m_platformChannel).ToString());
                returnData.Add("account", SystemInfo.deviceUniqueIdentifier);
                callback(Utility.JsonUtils.ToJson(returnData));
            }
        }

        /// <summary>
        /// Reports success for any payInfo, null included, and adds msg_id 500, a key the init and
        /// login replies lack.
        /// </summary>
        public override void SDKPay(PlatformCallbackWithString callback, SDKPayInfoBase loginInfo)
        {
            if (callback != null)
            {
                Dictionary<string, string> returnData = new Dictionary<string, string>();
                returnData.Add("errorCode", 0.ToString());
                returnData.Add("errorMessage", "success");
                returnData.Add("msg_channel", ((int)m_platformChannel).ToString());
                returnData.Add("msg_id", 500.ToString());
                callback(Utility.JsonUtils.ToJson(returnData));
            }
        }
        /// <summary>
        /// Runs the base behaviour, then shows the same two-button warning as GoogleSDK, whose
        /// action opens the URL stored in language entry 401018.
        /// </summary>
        public override void SDKComment()
        {
            base.SDKComment();
            UIManagerExtend.WarnWithOkAndCancel(GameEntry.UI, 404019, 404020, () =>
            {
                var appUrl = GameEntry.Table.Language.GetString(401018);
                Application.OpenURL(appUrl);
            });
        }
    }
}
