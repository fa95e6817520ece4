/*
 * Central store of fixed strings for the Android platform layer: keys for third-party services,
 * Java class and member names, and a set of CUSTOM_ configuration key names. Everything is static,
 * so values are read without creating an instance. The service keys are get-only properties
 * returning literals, while the lower group are public static fields.
 */
using UnityEngine;

namespace GardeTix
{
    public class PlatformDefine
    {
        #region  第三方
        /// <summary>
        /// IronSource APPKEY
        /// <br> http://developers.ironsrc.com/ironsource-mobile/android/android-sdk </br>
        /// </summary>
        public static string IronSourceAppKey
        {
            // Returns the same literal on every read; changing the key means editing this literal.
            get
            {
                return "YOUR_IRONSOURCE_APP_KEY";
            }
        }

        /// <summary>
        /// ADJust
        /// <br> https://dash.adjust.com/#/access-management/applications/list?reload=false </br>
        /// </summary>
        public static string AdJustAppToken 
        {
            get
            {
                return "YOUR_ADJUST_APP_TOKEN";
            }
        }

        /// <summary>
        /// 友盟
        /// </summary>
        public static string UMengAppID
        {
            get
            {
                return "YOUR_UMENG_APP_ID";
            }
        }


        /// <summary>
        /// 穿山甲 RewardID
        /// </summary>
        public static string ChuanShanJiaRewardID
        {
            // Returns the same literal as ChuanShanJiaChanpingID, so both properties resolve to
            // one identical value.
            get
            {
                return "YOUR_CHUANSHANJIA_CODE_ID";
            }
        }

        /// <summary>
        /// 穿山甲 激励视频
        /// </summary>
        public static string ChuanShanJiaChanpingID
        {
            get
            {
                return "YOUR_CHUANSHANJIA_CODE_ID";
            }
        }

        #endregion

        #region 游戏内置变量
        /// <summary>
        /// Fully qualified Java class name, sharing its package root with the interface named in
        /// AndroidNativeCallback.
        /// </summary>
        public static string BASEACTIVITY = "com.welrevio.base.BaseActivity";
        public static string BASEACTIVITYINSTANCE = "BaseActivityInstance";
        public static string PLATFORMMANAGER = "getPlatformManager";
        public static string FIREBASEMANAGER = "getFirebaseManager";


        /// <summary>
        /// Each CUSTOM_ value in this group is spelled exactly like its field name.
        /// </summary>
        public static string CUSTOM_DEBUG = "CUSTOM_DEBUG";
        // Adjust 追踪
        public static string CUSTOM_ENABLE_ADJUST = "CUSTOM_ENABLE_ADJUST";
        public static string CUSTOM_UMENG_APPID = "CUSTOM_UMENG_APPID";
        public static string CUSTOM_ENABLE_FIREBASE = "CUSTOM_ENABLE_FIREBASE";
        public static string CUSTOM_ENABLE_APPSFLYER = "CUSTOM_ENABLE_APPSFLYER";
        public static string CUSTOM_ENABLE_UMENG = "CUSTOM_ENABLE_UMENG";

        public static string CUSTOM_ENABLE_UMENGSOCIAL = "CUSTOM_ENABLE_UMENGSOCIAL";

        public static string CUSTOM_ENABLE_CHUANSHANJIA_FULLSCREENAD = "CUSTOM_ENABLE_CHUANSHANJIA_FULLSCREENAD";

        public static string CUSTOM_CHUANSHANJIA_REWARDAD_CODEID = "CUSTOM_CHUANSHANJIA_REWARDAD_CODEID";

        public static string CUSTOM_CHUANSHANJIA_FULLSCREENAD_CODEID = "CUSTOM_CHUANSHANJIA_FULLSCREENAD_CODEID";


        /// <summary>
        /// Unlike the get-only properties above, these are writable static fields, so any code can
        /// reassign them at run time.
        /// </summary>
        public static string CUSTOM_IRONSOURCE_APPID = "CUSTOM_IRONSOURCE_APPID";
        public static string CUSTOM_ADJUST_APPID = "CUSTOM_ADJUST_APPID";

        #endregion
    }
}
