namespace GardeTix
{
    #region 广告播放回调结果
    /// <summary>
    /// Result codes from an ad play; only eADR_Given means the reward was earned.
    /// </summary>
    public enum eADRewardResult
    {
        eADR_InitFailure = 0,	// 初始化失败
        eADR_LoadFailure = 1,	// 加载失败
        eADR_LoadSuccess = 2,	// 加载成功
        eADR_Given = 3,			// 领取奖励
        eADR_Abandon = 4,		// 放弃领取
        eADR_Close = 5,			// 关闭
        eADR_Cancle = 6,		// 忽略
    }
    #endregion

}
