using System;
using System.Collections.Generic;
using Platform;
using UnityEngine;

/// <summary>
/// The application object: sign-in, leaderboards, ads, purchases, local notifications, analytics,
/// haptics, rating and sharing, each handed to its platform service.
/// </summary>
public class MTApplicationImp : MTApplication
{
    const string AdsDisableKey = "ads_disable";
    /// <summary>
    /// The store page of this app, by its bundle identifier.
    /// </summary>
    const string RateUrlFormat = "https://play.google.com/store/apps/details?id={0}";

    protected virtual void Awake()
    {
        // Kept across scene loads, and it carries the one Sound2D every 2D sound plays through.
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<Sound2D>();
    }

    #region 登录、排行榜、成就

    /// <summary>
    /// Only the players that have leaderboards: iPhone and Android.
    /// </summary>
    public bool leaderboardSupported
    {
        get
        {
            return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
        }
    }

    public void Login()
    {
        Social.localUser.Authenticate(success =>
        {
            Debug.Log("Login: " + success);
        });
    }

    public void ReportAchievement(double progress, string id)
    {
        Social.ReportProgress(id, progress, success =>
        {
            Debug.Log("ReportAchievement " + id + ": " + success);
        });
    }

    public void ReportScoreToLeaderboard(long score, string id)
    {
        Social.ReportScore(score, id, success =>
        {
            Debug.Log("ReportScore " + id + ": " + success);
        });
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    #endregion

    #region 本地通知

    public void RegisterLocalNotification()
    {
        LocalNotifications.Register();
    }

    public void ClearAllLocalNotifications()
    {
        LocalNotifications.CancelAll();
    }

    /// <summary>
    /// The three texts come one, three and four days from now.
    /// </summary>
    public void AddCommonLocalNotifications(string nextDay, string thirdDay, string fourthDay)
    {
        LocalNotifications.Schedule(nextDay, TimeSpan.FromDays(1));
        LocalNotifications.Schedule(thirdDay, TimeSpan.FromDays(3));
        LocalNotifications.Schedule(fourthDay, TimeSpan.FromDays(4));
    }

    #endregion

    #region 广告

    /// <summary>
    /// Set for good once No Ads is bought or restored.
    /// </summary>
    public bool AdsDisable
    {
        get { return PlayerPrefs.GetInt(AdsDisableKey, 0) == 1; }
    }

    public void DisableAds()
    {
        PlayerPrefs.SetInt(AdsDisableKey, 1);
    }

    public void ShowInterstitialAd()
    {
        if (AdsDisable)
        {
            return;
        }
        Ads.ShowInterstitial();
    }

    public bool IsIncentivizedAdAvailable()
    {
        return Ads.IsRewardedReady();
    }

    /// <summary>
    /// The callback gets whether the ad was watched to the end.
    /// </summary>
    public void ShowIncentivizedAd(Action<bool> callback)
    {
        Ads.ShowRewarded(callback);
    }

    #endregion

    #region 内购

    public bool IapCanBuy()
    {
        return Billing.CanMakePayments();
    }

    /// <summary>
    /// The callback gets (paid, productIdentifier, receipt).
    /// </summary>
    public void IapBuy(string productId, Action<bool, string, string> callback)
    {
        Billing.Purchase(productId, callback);
    }

    /// <summary>
    /// The callback gets the ids of the products bought before.
    /// </summary>
    public void IapRestore(Action<List<string>> callback)
    {
        Billing.Restore(callback);
    }

    #endregion

    #region 统计、震动、评分、分享

    public void UnityAnalyticsCustom(string eventName, Dictionary<string, object> values)
    {
        Analytics.CustomEvent(eventName, values);
    }

    /// <summary>
    /// Nothing while vibration is switched off in the settings.
    /// </summary>
    public void TapticImpact(TapticImpactType type = TapticImpactType.Light)
    {
        if (PlayerPrefs.GetInt("is_vibrate_on", 1) == 0)
        {
            return;
        }
        Haptics.Impact(type.ToString());
    }

    public void RateByUrl()
    {
        Application.OpenURL(string.Format(RateUrlFormat, Application.identifier));
    }

    public void Share(string text, Texture2D texture)
    {
        ShareSheet.Share(text, texture);
    }

    #endregion
}
