/*
 * Adapter for the UMENG channel, built by PlatformSDKManager when that channel is reported. Init,
 * login, logout and share pass straight through to PlatformSDK, so their behaviour comes entirely
 * from the base class. The one addition is SDKComment, which after the base behaviour shows a
 * warning built from ids 404019 and 404020 whose action opens the URL from language entry 401018.
 */
using GameMain.Runtime;
using UnityEngine;

namespace GardeTix
{
	public class UMengSDK : PlatformSDK {

        public UMengSDK()
        {
            m_platformChannel = EPlatformChannel.UMENG;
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

        public override void SDKShare(PlatformCallbackWithString callback, SDKShareInfoBase shareInfo)
        {
            base.SDKShare(callback, shareInfo);
        }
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
