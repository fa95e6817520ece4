/*
 * Chooses one PlatformSDK implementation for the running device and forwards every SDK request to
 * it. GetInstance returns a lazily created shared instance; Init must run before the forwarding
 * methods, otherwise mPlatform is null and each request is answered through NoPlatfrmError or only
 * logged. On Android it asks the native activity for its platform manager and current channel,
 * builds the matching adapter, hands it the manager and initialises it; iOS and every other
 * platform pick an adapter without attaching a native manager. Unmatched channels fall back to
 * PuppetsSDK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GardeTix{

    //获取不同平台的 SDK
    public class PlatformSDKManager {


        /// <summary>
        /// Created on the first GetInstance call; the public constructor still allows separate
        /// instances outside it.
        /// </summary>
        private static PlatformSDKManager _instance = null;

        /// <summary>
        /// Lock object for the second null check in GetInstance.
        /// </summary>
        private static System.Object s_InstanceLock = new object();

        /// <summary>
        /// Adapter chosen by Init; null until then, and every forwarding method checks it first.
        /// </summary>
        public PlatformSDK mPlatform;

        public PlatformSDKManager()
        {
        }

        /// <summary>
        /// Double-checked locking: the outer check skips the lock once the instance exists, the
        /// inner one stops two threads that both saw null from each creating one.
        /// </summary>
        public static PlatformSDKManager GetInstance()
        {
            if (_instance == null)
            {
                lock (s_InstanceLock)
                {
                    if (_instance == null)
                    {
                        _instance = new PlatformSDKManager();
                    }
                }
            }

            return _instance;
        }

        /// <summary>
        /// Returns false only when Android setup fails; the iOS and default paths always return
        /// true.
        /// </summary>
        public bool Init()
        {
            bool ret = false;
            // Any platform other than Android and iPhone, the editor included, goes to
            // WindowsInit.
            switch(Application.platform)
            {
                case RuntimePlatform.Android:
                    ret = AndroidInit();
                    break;
                case RuntimePlatform.IPhonePlayer:
                    ret = IOSInit();
                    break;
                default:
                    ret = WindowsInit();
                    break;
            }

            return ret;
        }

        private bool WindowsInit()
        {
            // No native manager is attached, so PuppetsSDK answers every request locally.
            mPlatform = new PuppetsSDK();
            return true;            
        }

        private bool AndroidInit()
        {
            // Exceptions from the Java bridge are caught and logged, making Init return false; if
            // the throw comes after mPlatform is assigned, that adapter stays in place.
            try
            {
                AndroidJavaClass _baseJavaClass = new AndroidJavaClass(PlatformDefine.BASEACTIVITY);
                if (_baseJavaClass == null)
                {
                    GameEntry.Logger.Error("_baseJavaClass is null!");
                    return false;
                }

                AndroidJavaObject _baseJavaObj = _baseJavaClass.CallStatic<AndroidJavaObject>(PlatformDefine.BASEACTIVITYINSTANCE);
                if (_baseJavaObj == null)
                {
                    GameEntry.Logger.Error("_baseJavaObj is null!");
                    return false;
                }

                var _platformMgr = _baseJavaObj.Call<AndroidJavaObject>(PlatformDefine.PLATFORMMANAGER);
                if (_platformMgr == null)
                {
                    GameEntry.Logger.Error("_platformMgr is null!");
                    return false;
                }

                // The returned integer is compared with EPlatformChannel values, so both sides
                // must use the same numbering; any other value yields PuppetsSDK.
                int channel = _platformMgr.Call<int>("getCurrentChannel");
                switch (channel)
                {
                    case (int)EPlatformChannel.XIAOMIGUANWANG:
                        mPlatform = new XiaoMiGuanWangSDK(); break;
                    case (int)EPlatformChannel.GOOGLE:
                        mPlatform = new GoogleSDK(); break;
                    case (int)EPlatformChannel.Facebook:
                        mPlatform = new FacebookSDK(); break;
                    case (int)EPlatformChannel.WECHAT:
                        mPlatform = new WeChatSDK(); break;
                    case (int)EPlatformChannel.UMENG:
                        mPlatform = new UMengSDK(); break;
                    default:
                        mPlatform = new PuppetsSDK(); break;
                }

                // GoogleSDK sends its requests through m_platformMgr, so the manager must be
                // attached before SDKInit runs.
                mPlatform.m_platformMgr = _platformMgr;
                // Initialised with a null callback, so the init result is not reported to Init's
                // caller.
                SDKInit(null, null);
                return true;
            }
            catch (Exception e)
            {
                GameEntry.Logger.Error("AndroidInit error:" + e.Message);
            }
            // Reached only after a caught exception; the null checks above return false on their
            // own.
            return false;

        }

        private bool IOSInit()
        {
            PlatformInfoBase info = new PlatformInfoBase();
            info.SetMsgChannel(EPlatformChannel.NONE);
            info.SetMsgID(EPlatformMsgID.eInfoMsgID_Unknown);
            info.SetMsgMethod("GetCustomChannel");

            int channel = 0;
            GameEntry.Logger.Info("IOS 初始化渠道：" + channel);
            switch (channel)
            {
                case (int)EPlatformChannel.APPLESTORE:
                    mPlatform = new AppleStoreSDK(); break;
                case (int)EPlatformChannel.WECHAT:
                    mPlatform = new WeChatSDK(); break;
                case (int)EPlatformChannel.UMENG:
                    mPlatform = new UMengSDK(); break;
                default:
                    mPlatform = new PuppetsSDK(); break;
            }

            SDKInit(null, null);
            return true;
        }

        //初始化
        public void SDKInit(PlatformCallbackWithString callback, SDKInitInfoBase initInfo = null)
        {
            // With no adapter the callback receives an error reply instead; the other forwarding
            // methods below follow the same pattern.
            if (mPlatform != null)
            {
                mPlatform.SDKInit(callback,initInfo);
            }
            else
            {
                NoPlatfrmError(callback);
            }
        }

        //退出
        public void SDKExit(PlatformCallbackWithString callback, SDKExitInfoBase exitInfo = null)
        {
            if (mPlatform != null)
            {
                mPlatform.SDKExit(callback,exitInfo);
            }
            else
            {
                NoPlatfrmError(callback);
            }
        }
        // 登陆
        public void SDKLogin(PlatformCallbackWithString callback, SDKLoginInfoBase loginInfo = null)
        {
            if (mPlatform != null)
            {
                mPlatform.SDKLogin(callback, loginInfo);
            }
            else
            {
                NoPlatfrmError(callback);
            }
        }

        //登出
        public void SDKLogout(PlatformCallbackWithString callback, SDKLogoutInfoBase logoutInfo = null)
        {
            if (mPlatform != null)
            {
                mPlatform.SDKLogout(callback,logoutInfo);
            }
            else
            {
                NoPlatfrmError(callback);
            }
        }

        //充值
        public void SDKPay(PlatformCallbackWithString callback, SDKPayInfoBase payInfo = null)
        {
            if (mPlatform != null)
            {
                mPlatform.SDKPay(callback,payInfo);
            }
            else
            {
                NoPlatfrmError(callback);
            }
        }

        //上传平台
        public void SDKUpload(PlatformCallbackWithString callback, SDKUploadInfoBase uploadInfo = null)
        {
            if (mPlatform != null)
            {
                mPlatform.SDKUpload(callback,uploadInfo);
            }
            else
            {
                NoPlatfrmError(callback);
            }
        }

        //分享
        public void SDKShare(PlatformCallbackWithString callback, SDKShareInfoBase shareInfo = null)
        {
            if (mPlatform != null)
            {
                mPlatform.SDKShare(callback,shareInfo);
            }
            else
            {
                NoPlatfrmError(callback);
            }
        }

        //查询商品信息
        public void SDKQuerySkuDetails()
        {
            // This request has no callback, so a missing adapter is only logged.
            if (mPlatform != null)
            {
                mPlatform.SDKQuerySkuDetails();
            }
            else
            {
                GameEntry.Logger.Error("no platform !!!");
            }
        }

        //消耗商品
        public void SDKConsumeProduct(string parameter)
        {
            if (mPlatform != null)
            {
                mPlatform.SDKConsumeProduct(parameter);
            }
            else
            {
                GameEntry.Logger.Error("no platform !!!");
            }
        }

        //恢复购买
        public void SDKRestorePurchase(PlatformCallbackWithString callback)
        {
            if (mPlatform != null)
            {
                mPlatform.SDKRestorePurchase(callback);
            }
            else
            {
                NoPlatfrmError(callback);
            }
        }

        //未找到对应平台支持
        public void NoPlatfrmError(PlatformCallbackWithString callback)
        {
            // A null callback means nobody expects a reply, so nothing is built.
            if(callback == null)
            {
                return;
            }

            Dictionary<string, string> returnData = new Dictionary<string, string>();
            // Uses the same errorCode, errorMessage and msg_channel keys as the adapters' replies,
            // so callers can parse success and failure with one shape.
            returnData.Add("errorCode", 6.ToString());
            returnData.Add("errorMessage", "error mPlatform is null!");
            returnData.Add("msg_channel", 0.ToString());
            callback(Utility.JsonUtils.ToJson(returnData));

        }
    }
}
