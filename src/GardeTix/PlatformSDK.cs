/*
 * Provides the common base for platform SDK wrappers. Each public SDK call follows one pattern.
 * Without an m_platformMgr Java object, it reports an eMgrNotImpl error JSON to the callback.
 * Otherwise it creates a default info object when none was passed, stamps it with this wrapper's
 * channel and the call's message ID, logs its JSON, and sends that JSON to native code through
 * CallbackStringMethod. The Android helpers forward straight to AndroidNative, and the protected
 * error helpers build one shared three-key JSON shape. Query, consume, restore and comment calls
 * do nothing unless a subclass overrides them.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace GardeTix
{
    /// <summary>
    /// m_platformMgr has to be assigned before any SDK call can reach native code;
    /// m_platformChannel is written into every outgoing message and every error result.
    /// </summary>
    public abstract class PlatformSDK : IPlatformSDK
    {
        //下面是SDK相关接口
        public virtual void SDKInit(PlatformCallbackWithString callback, SDKInitInfoBase initInfo)
        {
            // The manager check comes before any use of initInfo, so a missing manager never
            // builds or logs a message.
            if (m_platformMgr != null)
            {
                if (initInfo == null)
                {
                    // A null argument still sends a message carrying channel and ID, so callers
                    // may pass null when no extra fields are needed.
                    initInfo = new SDKInitInfoBase();
                }
                // Channel and message ID are set after any values the caller set, so a passed info
                // object cannot route to a different channel or call.
                initInfo.SetMsgChannel(m_platformChannel);
                initInfo.SetMsgID(EPlatformMsgID.eInfoMsgID_SDKInit);
                // ToJsonString runs twice, once for the log and once for the payload.
                GameEntry.Logger.Info("SDKInit:" + initInfo.ToJsonString());
                CallbackStringMethod(m_platformMgr, initInfo.ToJsonString(), callback);
            }
            else
            {
                // The error reaches the callback before this method returns.
                NoPlatfrmMgrError(callback);
            }
        }

        /// <summary>
        /// Exit, login, logout, pay, upload and share repeat the SDKInit flow, differing only in
        /// the default info type and the message ID stamped on it.
        /// </summary>
        public virtual void SDKExit(PlatformCallbackWithString callback, SDKExitInfoBase exitInfo)
        {
            if (m_platformMgr != null)
            {
                if (exitInfo == null)
                {
                    exitInfo = new SDKExitInfoBase();
                }
                exitInfo.SetMsgChannel(m_platformChannel);
                exitInfo.SetMsgID(EPlatformMsgID.eInfoMsgID_SDKExit);
                GameEntry.Logger.Info("SDKExit:" + exitInfo.ToJsonString());
                CallbackStringMethod(m_platformMgr, exitInfo.ToJsonString(), callback);
            }
            else
            {
                NoPlatfrmMgrError(callback);
            }
        }

        public virtual void SDKLogin(PlatformCallbackWithString callback, SDKLoginInfoBase loginInfo)
        {
            if (m_platformMgr != null)
            {
                if (loginInfo == null)
                {
                    loginInfo = new SDKLoginInfoBase();
                }
                loginInfo.SetMsgChannel(m_platformChannel);
                loginInfo.SetMsgID(EPlatformMsgID.eInfoMsgID_SDKLogin);
                GameEntry.Logger.Info("SDKLogin:" + loginInfo.ToJsonString());
                CallbackStringMethod(m_platformMgr, loginInfo.ToJsonString(), callback);
            }
            else
            {
                NoPlatfrmMgrError(callback);
            }
        }

        public virtual void SDKLogout(PlatformCallbackWithString callback, SDKLogoutInfoBase logoutInfo)
        {
            if (m_platformMgr != null)
            {
                if (logoutInfo == null)
                {
                    logoutInfo = new SDKLogoutInfoBase();
                }
                logoutInfo.SetMsgChannel(m_platformChannel);
                logoutInfo.SetMsgID(EPlatformMsgID.eInfoMsgID_SDKLogout);
                GameEntry.Logger.Info("SDKLogout:" + logoutInfo.ToJsonString());
                CallbackStringMethod(m_platformMgr, logoutInfo.ToJsonString(), callback);
            }
            else
            {
                NoPlatfrmMgrError(callback);
            }
        }

        public virtual void SDKPay(PlatformCallbackWithString callback, SDKPayInfoBase payInfo)
        {
            if (m_platformMgr != null)
            {
                if (payInfo == null)
                {
                    payInfo = new SDKPayInfoBase();
                }
                payInfo.SetMsgChannel(m_platformChannel);
                payInfo.SetMsgID(EPlatformMsgID.eInfoMsgID_SDKPay);
                GameEntry.Logger.Info("SDKPay:" + payInfo.ToJsonString());
                CallbackStringMethod(m_platformMgr, payInfo.ToJsonString(), callback);
            }
            else
            {
                NoPlatfrmMgrError(callback);
            }
        }

        public virtual void SDKUpload(PlatformCallbackWithString callback, SDKUploadInfoBase uploadInfo)
        {
            if (m_platformMgr != null)
            {
                if (uploadInfo == null)
                {
                    uploadInfo = new SDKUploadInfoBase();
                }
                uploadInfo.SetMsgChannel(m_platformChannel);
                uploadInfo.SetMsgID(EPlatformMsgID.eInfoMsgID_SDKUpload);
                GameEntry.Logger.Info("SDKUpload:" + uploadInfo.ToJsonString());
                CallbackStringMethod(m_platformMgr, uploadInfo.ToJsonString(), callback);
            }
            else
            {
                NoPlatfrmMgrError(callback);
            }
        }

        public virtual void SDKShare(PlatformCallbackWithString callback, SDKShareInfoBase shareInfo)
        {
            if (m_platformMgr != null)
            {
                if (shareInfo == null)
                {
                    shareInfo = new SDKShareInfoBase();
                }
                shareInfo.SetMsgChannel(m_platformChannel);
                shareInfo.SetMsgID(EPlatformMsgID.eInfoMsgID_SDKShare);
                GameEntry.Logger.Info("SDKShare:" + shareInfo.ToJsonString());
                CallbackStringMethod(m_platformMgr, shareInfo.ToJsonString(), callback);
            }
            else
            {
                NoPlatfrmMgrError(callback);
            }
        }

        /// <summary>
        /// No-op hooks for store-specific features; a channel that does not override them ignores
        /// the call, and SDKRestorePurchase then never invokes its callback.
        /// </summary>
        public virtual void SDKQuerySkuDetails()
        {
        }

        public virtual void SDKConsumeProduct(string parameter)
        {
        }

        public virtual void SDKRestorePurchase(PlatformCallbackWithString callback)
        {
        }

        //评论
        public virtual void SDKComment()
        {
        }

        //===============以下是相应SDK的公共方法=================
        public virtual void VoidMethod(AndroidJavaObject javaObj, string parameter)
        {
            // Thin pass-throughs to AndroidNative; because they are virtual, a subclass can
            // replace them without touching the SDK call paths.
            AndroidNative.AndroidNativeVoidMethod(javaObj, parameter);
        }

        public virtual int IntMethod(AndroidJavaObject javaObj, string parameter)
        {
            return AndroidNative.AndroidNativeIntMethod(javaObj, parameter);
        }

        public virtual long LongMethod(AndroidJavaObject javaObj, string parameter)
        {
            return AndroidNative.AndroidNativeLongMethod(javaObj, parameter);
        }

        public virtual bool BoolMethod(AndroidJavaObject javaObj, string parameter)
        {
            return AndroidNative.AndroidNativeBoolMethod(javaObj, parameter);
        }

        public virtual string StringMethod(AndroidJavaObject javaObj, string parameter)
        {
            return AndroidNative.AndroidNativeStringMethod(javaObj, parameter);
        }

        public virtual void CallbackVoidMethod(AndroidJavaObject javaObj, string parameter,
            PlatformCallbackWithVoid callback)
        {
            AndroidNative.AndroidNativeVoidCallback(javaObj, parameter, callback);
        }

        public virtual void CallbackIntMethod(AndroidJavaObject javaObj, string parameter,
            PlatformCallbackWithInt callback)
        {
            AndroidNative.AndroidNativeIntCallback(javaObj, parameter, callback);
        }

        public virtual void CallbackBoolMethod(AndroidJavaObject javaObj, string parameter,
            PlatformCallbackWithBool callback)
        {
            AndroidNative.AndroidNativeBoolCallback(javaObj, parameter, callback);
        }

        public virtual void CallbackStringMethod(AndroidJavaObject javaObj, string parameter,
            PlatformCallbackWithString callback)
        {
            // Every SDK call in this class reaches native code through this one method, so
            // overriding it redirects all of them at once.
            AndroidNative.AndroidNativeStringCallback(javaObj, parameter, callback);
        }

        /// <summary>
        /// Each error helper returns quietly on a null callback. Otherwise it answers synchronously
        /// with errorCode set to an EPlatformErrorNo as an integer, a fixed message and the
        /// channel.
        /// </summary>
        protected virtual void NotSupportError(PlatformCallbackWithString callback)
        {
            if (callback == null)
            {
                return;
            }

            Dictionary<string, string> result = new Dictionary<string, string>();
            // eCallNotImpl separates an unsupported call from eMgrNotImpl, which signals a missing
            // Java manager.
            result.Add("errorCode", ((int) EPlatformErrorNo.eCallNotImpl).ToString());
            result.Add("errorMessage", "not support");
            result.Add("msg_channel", ((int) m_platformChannel).ToString());
            callback(JsonUtils.ToJson(result));
        }

        protected virtual void NoPlatfrmMgrError(PlatformCallbackWithString callback)
        {
            if (callback == null)
            {
                return;
            }

            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("errorCode", ((int) EPlatformErrorNo.eMgrNotImpl).ToString());
            result.Add("errorMessage", "error m_platformMgr is null!");
            result.Add("msg_channel", ((int) m_platformChannel).ToString());
            callback(JsonUtils.ToJson(result));
        }

        protected virtual void FailedError(PlatformCallbackWithString callback)
        {
            if (callback == null)
            {
                return;
            }

            Dictionary<string, string> result = new Dictionary<string, string>();
            // Callers tell these results apart only by errorCode, since errorMessage is fixed
            // text.
            result.Add("errorCode", ((int) EPlatformErrorNo.eFailed).ToString());
            result.Add("errorMessage", "failed!");
            result.Add("msg_channel", ((int) m_platformChannel).ToString());
            callback(JsonUtils.ToJson(result));
        }

        protected virtual void ParamError(PlatformCallbackWithString callback)
        {
            if (callback == null)
            {
                return;
            }

            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("errorCode", ((int) EPlatformErrorNo.eParamErr).ToString());
            result.Add("errorMessage", "Error param!");
            result.Add("msg_channel", ((int) m_platformChannel).ToString());
            callback(JsonUtils.ToJson(result));
        }

        /// <summary>
        /// The Java-side manager object that receives all JSON requests; when it is null, every SDK
        /// call reports eMgrNotImpl instead.
        /// </summary>
        public AndroidJavaObject m_platformMgr { get; set; }

        /// <summary>
        /// Written into every message and error result as msg_channel.
        /// </summary>
        public EPlatformChannel m_platformChannel { get; set; }
    }
}
