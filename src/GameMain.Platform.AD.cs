/*
 * A static facade that routes ad requests (init, interstitial, rewarded, banner, pause) to one ad
 * SDK manager, chosen by the private type field. Each public method switches on that field, and
 * only the ChuanShanJia branch calls through, to GardeTix.ChuanShanJiaManager. Any other type
 * falls to a fixed default return. InitAD is expected to run before the play methods use the
 * manager singleton.
 */
using GameMain.Runtime;
using System;

public static class AD
{
    private enum ADSDKType
    {
        eADSDKType_PolyAd = 0,
        eADSDKType_IronSource = 1,
        eADSDKType_ChuanShanJia = 2,
    }
    /// <summary>
    /// Fixed at ChuanShanJia. The other enum values have no case in any switch, so selecting one
    /// makes every method return its default.
    /// </summary>
    private static ADSDKType type = ADSDKType.eADSDKType_ChuanShanJia;
    public static void InitAD()
    {
        try
        {
            switch (type)
            {
                case ADSDKType.eADSDKType_ChuanShanJia:
                {
                    GardeTix.ChuanShanJiaManager.GetInstance().Init();
                }
                break;
            }
        }
        catch (Exception e)
        {
            // Init failures are caught and logged, so an SDK error during startup does not
            // propagate to the caller.
            GameEntry.Logger.Error("广告初始化失败:" + e.Message);
        }
    }

    #region 插屏
    public static bool PlayInterstitialAd(string cpCustomId = "is")
    {
        switch (type)
        {
            case ADSDKType.eADSDKType_ChuanShanJia:
                return GardeTix.ChuanShanJiaManager.GetInstance().PlayInterstitialAd(cpCustomId);
        }
        return false;
    }
    #endregion

    #region 激励
    public static bool IsRewardReady()
    {
        switch (type)
        {
            case ADSDKType.eADSDKType_ChuanShanJia:
                return GardeTix.ChuanShanJiaManager.GetInstance().IsRewardReady();
        }
        // Unlike the other methods, the default for an unhandled type reports a reward as ready.
        return true;
    }

    public static bool PlayReward(object userData, Action<object, GardeTix.eADRewardResult> callback, string cpCustomId = "default")
    {
        long value;
        // The lookup's success flag is ignored. Only the value decides: 0 or below turns rewarded
        // ads off.
        PlatformManager.GetInstance().TryGetRemoteConfigValueByLong("jiliad_open", out value);
        if (value <= 0)
        {
            // The callback still runs when rewarded ads are off, with LoadFailure, so callers can
            // rely on getting a result either way.
            callback(userData, GardeTix.eADRewardResult.eADR_LoadFailure);
            return false;
        }
        switch (type)
        {
            case ADSDKType.eADSDKType_ChuanShanJia:
                return GardeTix.ChuanShanJiaManager.GetInstance().PlayReward(userData, callback, cpCustomId);
        }
        return false;
    }
    #endregion

    #region Banner
    public static void ShowBanner(int iType, string cpPlaceId = "default")
    {
        switch (type)
        {
            case ADSDKType.eADSDKType_ChuanShanJia:
                return;
        }
    }

    /// <summary>
    /// Every path returns false, and for the configured type the banner calls have no effect.
    /// </summary>
    public static bool HideBanner(int iType)
    {
        switch (type)
        {
            case ADSDKType.eADSDKType_ChuanShanJia:
                break;
        }
        return false;
    }
    #endregion
    public static void OnApplicationPause(bool isPaused)
    {
        switch (type)
        {
            case ADSDKType.eADSDKType_ChuanShanJia:
                return;
        }
    }
}
