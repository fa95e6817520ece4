using UnityEngine;

namespace GardeTix
{
    /// <summary>
    /// 平台SDK接口调用类
    /// 子类需要抽象实现这里面所有的接口
    /// </summary>
    public interface IPlatformSDK
    {
        #region 基本接口

        #region 初始化
        /// <summary>
        /// SDK初始化
        /// </summary>
        void SDKInit(PlatformCallbackWithString callback, SDKInitInfoBase initInfo);
        #endregion

        #region 退出
        /// <summary>
        /// 退出SDK
        /// </summary>
        void SDKExit(PlatformCallbackWithString callback, SDKExitInfoBase exitInfo);
        #endregion

        #region 登录
        /// <summary>
        /// 登录
        /// </summary>
        void SDKLogin(PlatformCallbackWithString callback, SDKLoginInfoBase loginInfo);
        #endregion

        #region 登出
        /// <summary>
        /// 登出SDK
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="logoutInfo"></param>
        void SDKLogout(PlatformCallbackWithString callback, SDKLogoutInfoBase logoutInfo);
        #endregion

        #region 支付
        /// <summary>
        /// 支付
        /// </summary>
        void SDKPay(PlatformCallbackWithString callback, SDKPayInfoBase payInfo);

        #endregion

        #region 数据上传
        /// <summary>
        /// 数据上传
        /// </summary>
        void SDKUpload(PlatformCallbackWithString callback, SDKUploadInfoBase uploadInfo);
        #endregion

        #region 分享
        /// <summary>
        /// 分享
        /// </summary>
        void SDKShare(PlatformCallbackWithString callback, SDKShareInfoBase shareInfo);

        #endregion

        #region 查询订单商品的详细信息
        /// <summary>
        /// IOS 端：[{productID:"XXXX",localizedTitle:"XXXX",localizedDescription:"XXXX",localizedPrice:"XXX",price:"XXX"}]
        /// 安卓端: https://developer.android.com/google/play/billing/billing_reference.html?hl=en#getSkuDetails
        /// </summary>
        void SDKQuerySkuDetails();

        /// <summary>
        /// 消耗掉已完成订单
        /// </summary>
        /// <param name="parameter"></param>
        void SDKConsumeProduct(string parameter);
        /// <summary>
        /// 恢复已购买的订单
        /// </summary>
        /// <param name="callback"></param>
        void SDKRestorePurchase(PlatformCallbackWithString callback);
        #endregion
        #endregion
    }

    /// <summary>
    /// Success is 0; any other value is a failure reason.
    /// </summary>
    public enum SDKErrorCode
    {
        /**
	 * 操作成功。
	 */
        ErrorCode_Success = 0,

        /**
         * 未安装应用。
         */
        ErrorCode_AppUninstalled = 1,
        /**
         * 操作失败。
         */
        ErrorCode_Failed = 2,
        /**
         * 操作取消。
         */
        ErrorCode_Cancel = 3,
        /**
          * 不支持。
          */
        ErrorCode_NotSuppoet = 4,
        /**
          * 参数有误。
          */
        ErrorCode_ErrorParam = 5,
        /**
         * 渠道平台装载失败
         **/
        ErrorCode_ErrorNoPlatform = 6
    };
}
