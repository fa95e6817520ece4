using UnityEngine;

namespace GardeTix
{
    #region 枚举常量声明

    /// <summary>
    /// Channel ids are explicit and must match the ids used on the native side; numbers are not
    /// consecutive.
    /// </summary>
    public enum EPlatformChannel
    {
        /// <summary>
        /// 默认值
        /// </summary>
        NONE = 0,

        /// <summary>
        /// 小米
        /// </summary>
        XIAOMI = 100,

        /// <summary>
        /// 7659
        /// </summary>
        M7659 = 101,

        /// <summary>
        /// DO SDK
        /// </summary>
        DOSDK = 102,

        /// <summary>
        /// BBK(VIVO)
        /// </summary>
        VIVO = 202,

        /// <summary>
        /// 酷派
        /// </summary>
        COOLPAD = 203,

        /// <summary>
        /// 联想
        /// </summary>
        LENOVO = 204,

        /// <summary>
        /// 4399
        /// </summary>
        M4399 = 205,

        /// <summary>
        /// 华为
        /// </summary>
        HUAWEI = 206,

        /// <summary>
        /// 360
        /// </summary>
        QIHOO = 207,

        /// <summary>
        /// 百度
        /// </summary>
        BAIDU = 208,

        /// <summary>
        /// 金立
        /// </summary>
        GIONEE = 209,

        /// <summary>
        /// 魅族
        /// </summary>
        MEIZU = 210,

        /// <summary>
        /// OPPO
        /// </summary>
        OPPO = 211,

        /// <summary>
        /// 腾讯
        /// </summary>
        TENCENT = 212,

        /// <summary>
        /// UC
        /// </summary>
        UC = 213,

        /// <summary>
        /// 易信
        /// </summary>
        YIXIN = 214,

        /// <summary>
        /// 谷歌
        /// </summary>
        GOOGLE = 215,

        /// <summary>
        /// Facebook
        /// </summary>
        Facebook = 216,

        /// <summary>
        /// 微信
        /// </summary>
        WECHAT = 217,

        /// <summary>
        /// 友盟
        /// </summary>
        UMENG = 218,

        /// <summary>
        /// 小米官网
        /// </summary>
        XIAOMIGUANWANG = 335,

        /// <summary>
        /// 今日头条
        /// </summary>
        JINRITOUTIAO = 338,

        /// <summary> AppleStore官网 </summary>
        APPLESTORE = 339
    }

    #region 本地推送

    /// <summary>
    /// Values are passed to native code, so keep them unchanged.
    /// </summary>
    public enum ELocalPushRepeat
    {
        EPushUnRepeat = 0,  // 不重复
        EPushRepeat = 1,    // 重复
    }

    public enum ELocalPushTriggerType
    {
        EPushTimeIntervalTrigger = 1,   // 按时间间隔触发
        EPushCalendarTrigger = 2,       // 按日历触发
    }

    /// <summary>
    /// Days run from Sunday = 1 to Saturday = 7, not from 0.
    /// </summary>
    public enum ELocalPushWeekDay
    {
        EPushSunday = 1,
        EPushMonday = 2,
        EPushTuesday = 3,
        EPushWednesday = 4,
        EPushThursday = 5,
        EPushFriday = 6,
        EPushSaturday = 7,
    }

    #endregion

    #endregion

    #region 回到函数定义

    /// <summary>
    /// Callback shapes native results are delivered through.
    /// </summary>
    public delegate void PlatformCallbackWithInt(int result);

    public delegate void PlatformCallbackWithBool(bool result);

    public delegate void PlatformCallbackWithString(string result);

    public delegate void PlatformCallbackWithVoid();

    #endregion

    #region 数据结构定义

    #region 分享

    /// <summary>
    /// Values start at 1 and are handed to the share SDK as they are.
    /// </summary>
    public enum EWXShareScene
    {
        WXSceneSession = 1,//聊天界面
        WXSceneTimeline = 2,//朋友圈
        WXSceneFavorite = 3,//收藏
    };

    public enum EWXShareObjectType
    {
        WXTextObject = 1,//文本
        WXImageObject = 2,//图片
        WXMusicObject = 3,//音乐短连接
        WXVideoObject = 4,//视频短链接      
        WXWebpageObject = 5,//网页地址      
        WXFileObject = 6,//音乐数据URL/本地文件URL    
        WXAppExtendObject = 7,//文本附加数据   
        WXMiniProgramObject = 8,//小程序
    };

    #endregion

    #endregion
}
