// Stand-in for the game's SDK helper (Firebase analytics and ads): logs each call; a rewarded ad completes at once,
// unless the host has the user close it early.
using System;
using UnityEngine;

namespace helper
{
    public static class GoogleFirebase
    {
        public static void AnalyticsLv(int lv) => Debug.Log("[GoogleFirebase] AnalyticsLv " + lv);
        public static void AnalyticsLvTime(int lv, int time) => Debug.Log("[GoogleFirebase] AnalyticsLvTime " + lv + " " + time);
        public static void AnalyticsLvTimes(int lv, int times) => Debug.Log("[GoogleFirebase] AnalyticsLvTimes " + lv + " " + times);
        public static void AnalyticsLvPassByAd(int lv) => Debug.Log("[GoogleFirebase] AnalyticsLvPassByAd " + lv);
    }

    public class UnionAds
    {
        public static readonly UnionAds Instance = new UnionAds();

        public void ShowExpressInterstitialAd() => Debug.Log("[UnionAds] ShowExpressInterstitialAd");

        public bool closeEarly;

        public void ShowExpressRewardAd(Action onReward, Action onClose)
        {
            Debug.Log("[UnionAds] ShowExpressRewardAd: " + (closeEarly ? "closed early" : "watched, reward then close"));
            if (!closeEarly) onReward?.Invoke();
            onClose?.Invoke();
        }
    }
}
