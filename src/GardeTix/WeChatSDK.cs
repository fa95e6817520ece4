/*
 * Adapter for the WECHAT channel, built by PlatformSDKManager when that channel is reported. Its
 * five overrides call the PlatformSDK versions with unchanged arguments, so callers get exactly
 * the base class behaviour for init, login, logout, pay and share.
 */
namespace GardeTix
{
    public class WeChatSDK : PlatformSDK
    {
        public WeChatSDK()
        {
            m_platformChannel = EPlatformChannel.WECHAT;
        }

        public override void SDKInit(PlatformCallbackWithString callback, SDKInitInfoBase initInfo)
        {
            base.SDKInit(callback, initInfo);
        }

        public override void SDKLogin(PlatformCallbackWithString callback, SDKLoginInfoBase loginInfo)
        {
            base.SDKLogin(callback, loginInfo);
        }

        public override void SDKLogout(PlatformCallbackWithString callback, SDKLogoutInfoBase logoutInfo)
        {
            base.SDKLogout(callback, logoutInfo);
        }

        public override void SDKPay(PlatformCallbackWithString callback, SDKPayInfoBase payInfo)
        {
            base.SDKPay(callback, payInfo);
        }

        public override void SDKShare(PlatformCallbackWithString callback, SDKShareInfoBase shareInfo)
        {
            base.SDKShare(callback, shareInfo);
        }
    }
}
