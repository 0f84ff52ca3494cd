// Stands in for the ad network SDK (interstitial and rewarded video ads) behind MTApplicationImp.
// Nothing is shown: interstitials are counted, and no rewarded ad is ready unless a test makes one
// ready with SetRewardedReady.
using System;
using UnityEngine;

namespace Platform
{
    public static class Ads
    {
        public static int InterstitialsShown;
        public static int RewardedShown;

        static bool sRewardedReady;
        static bool sRewardedWatchedToEnd;

        public static void ShowInterstitial()
        {
            InterstitialsShown++;
            Debug.Log("Ads: interstitial shown");
        }

        public static bool IsRewardedReady()
        {
            return sRewardedReady;
        }

        /// <summary>
        /// Answers whether the ad was watched to the end; a shown ad is used up. With none ready
        /// the answer is false.
        /// </summary>
        public static void ShowRewarded(Action<bool> callback)
        {
            bool finished = sRewardedReady && sRewardedWatchedToEnd;
            if (sRewardedReady)
            {
                RewardedShown++;
                sRewardedReady = false;
            }
            callback(finished);
        }

        // Tests only.
        public static void SetRewardedReady(bool watchedToEnd)
        {
            sRewardedReady = true;
            sRewardedWatchedToEnd = watchedToEnd;
        }

        public static void Reset()
        {
            InterstitialsShown = 0;
            RewardedShown = 0;
            sRewardedReady = false;
            sRewardedWatchedToEnd = false;
        }
    }
}
