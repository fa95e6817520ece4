using UnityEngine;
using System;

namespace GardeTix
{
    #region 日志事件相关
    /// <summary>
    /// 记录自定义事件（打点）
    /// EVENT_ID：打点事件id，由开发者自行设置；
    /// parameters：自定义属性；
    /// </summary>
    public enum ELogEventType
    {
        /* Event event parameters*/

        /**
		 * 自定义事件标识	Parameters	Parameters[0]	Parameters[1]	Parameters[2]
		 */

        /**
		 * 因为SKU有可能不一样，所以先把未知值设为-1
		 */
        eLogEventType_Unknown = -1,

        /// <summary>
        /// Codes are explicit; -1 is kept as the unknown value.
        /// </summary>
        eLogEventType_Login = 1, /// 打开
        eLogEventType_Pay = 2,/// 支付

        eLogEventType_ADPlay = 3,	/// 广告播放  parameters[0] 广告名  parameters[1] 自定义参数
        eLogEventType_ADClick = 4,	/// 广告点击  parameters[0] 广告名  parameters[1] 自定义参数
        eLogEventType_ADCancel = 5,	/// 广告放弃  parameters[0] 广告名  parameters[1] 自定义参数
        eLogEventType_ADReward = 6,	/// 广告奖励  parameters[0] 广告名  parameters[1] 自定义参数
        eLogEventType_ADLoadFailed = 7,	/// 广告加载失败  parameters[0] 广告名  parameters[1] 自定义参数

        eLogEventType_ADPlay_Interstitial = 8,	/// 插屏广告播放

        eLogEventType_ADFrom = 9,	/// 广告来源

        eLogEventType_NewUser = 10,	/// 新手引导	Parameters	Parameters[0]：如“GuideStep1_10Begin”

        /// <summary>
        /// Parameters[0] is a role count and Parameters[1] a skill count.
        /// </summary>
        eLogEventType_QueryFinishRole = 11,		/// 拥有		Parameters[0],已解锁角色数,Parameters[1],已解锁技能数
        eLogEventType_QueryUnFinishRole = 12,	/// 未拥有	Parameters[0],未解锁角色数,Parameters[1],已解锁技能数

        eLogEventType_QueryAllSkill = 13,		/// 已经解锁和未解锁总共的技能数量

        eLogEventType_IapSuccess = 14			/// 支付结果
    }
    #endregion

    #region 消息ID声明
    /// <summary>
    /// Operation ids go up in steps of 100; each must match the id the native side sends back.
    /// </summary>
    public enum EPlatformMsgID
    {
        /**
	 * 按照参数顺序如下
	 * (String) MsgID
	 * (Int)[ReturnCode]
	 * (String)Msg
	 */

        /**
	 * 未知错误
	 */
        eInfoMsgID_Unknown = -1,
        /**
	 * 渠道SDK初始化。
	 */
        eInfoMsgID_SDKInit = 100,

        /**
	 * 渠道退出
	 */
        eInfoMsgID_SDKExit = 200,

        /**
     * 账号登录
     */
        eInfoMsgID_SDKLogin = 300,

        /// <summary>
        /// Native messages carry, in order, a string MsgID, an int return code and a string
        /// message.
        /// </summary>
        eInfoMsgID_SDKLogout = 400,    // 登出

        /**
     * 支付
     */
        eInfoMsgID_SDKPay = 500,

        /**
	 * 数据上传
	 */
        eInfoMsgID_SDKUpload = 600,

        /**
     * 分享
     **/
        eInfoMsgID_SDKShare = 700,

        /**
	 * 消耗掉已完成订单
	 * 返回支付结果，和pay一样
	 */
        eInfoMsgID_SDKConsumeProduct = 800,

        /**
	 * 查询商品信息
	 */
        eInfoMsgID_SDKQuerySkuDetails = 900,

        /**
	 * 查询用户订单
	 */
        eInfoMsgID_SDKQueryPurchaseHistory = 1000,

        /// <summary>
        /// Ids from 2600 up are keyed by the method's return type rather than by a single
        /// operation.
        /// </summary>
        eInfoMsgID_SDKRestorePurchase = 1100,   //恢复内购 

        //------------------------------------------------
        eInfoMsgID_VoidMethod = 2600,    // 返回void类型的方法
        /// <summary>
        /// Ids from 3100 up are the callback forms of the same return types.
        /// </summary>
        eInfoMsgID_IntMethod = 2700,    // 返回int类型的方法
        eInfoMsgID_LongMethod = 2800,    // 返回long类型的方法
        eInfoMsgID_BoolMethod = 2900,    // 返回bool类型的方法
        eInfoMsgID_StringMethod = 3000,    // 返回string类型的方法
        eInfoMsgID_VoidCallbackMethod = 3100,    // 返回void类型的方法
        eInfoMsgID_IntCallbackMethod = 3200,    // 返回int类型的方法
        eInfoMsgID_BoolCallbackMethod = 3300,    // 返回bool类型的方法
        eInfoMsgID_StringCallbackMethod = 3400    // 返回string类型的文件的方法

    };
    #endregion
}
