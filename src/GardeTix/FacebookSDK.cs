/*
 * Platform adapter for the EPlatformChannel.Facebook channel: it tags itself with that channel and
 * overrides init, login and pay with empty bodies, so no callback passed to them is invoked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GardeTix
{
    public class FacebookSDK : PlatformSDK
    {
        protected bool isInited;
        public Dictionary<string, string> skuLists = new Dictionary<string, string>();
        public FacebookSDK()
        {
            m_platformChannel = EPlatformChannel.Facebook;
        }

        public override void SDKInit(PlatformCallbackWithString callback, SDKInitInfoBase initInfo)
        {
        }

        public override void SDKLogin(PlatformCallbackWithString callback, SDKLoginInfoBase loginInfo)
        {
        }

        public override void SDKPay(PlatformCallbackWithString callback, SDKPayInfoBase payInfo)
        {
        }
    }
}
