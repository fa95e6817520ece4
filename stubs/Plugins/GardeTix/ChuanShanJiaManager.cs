// Stand-in for the ChuanShanJia ad SDK manager: there is no ad network here, so it never has an ad.
// Compiled by the game's project (it uses the game's eADRewardResult), not by Plugins.csproj.
using System;

namespace GardeTix
{
    public class ChuanShanJiaManager
    {
        private static ChuanShanJiaManager s_Instance;

        public static ChuanShanJiaManager GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new ChuanShanJiaManager();
            }
            return s_Instance;
        }

        // Nothing to set up: there is no SDK.
        public void Init()
        {
        }

        // No interstitial is ever shown.
        public bool PlayInterstitialAd(string cpCustomId)
        {
            return false;
        }

        public bool IsRewardReady()
        {
            return false;
        }

        // Answers at once that no ad could be loaded.
        public bool PlayReward(object userData, Action<object, eADRewardResult> callback, string cpCustomId)
        {
            Console.WriteLine("[Ad] no rewarded ad to play");
            if (callback != null)
            {
                callback(userData, eADRewardResult.eADR_LoadFailure);
            }
            return false;
        }
    }
}
