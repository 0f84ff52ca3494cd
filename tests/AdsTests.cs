/*
 * Exercises the two interstitial rules. The level-finish ad needs a minimum shown big level, a
 * game-time interval since the last ad and a count of finished levels. The resume ad shows after
 * the app returns from the background. Away wraps one frame in a pause so the game sees one
 * background stay of the given length. Remote settings read at Start replace the defaults, and
 * disabling ads stops both kinds.
 */
using Platform;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    static void Away(float seconds)
    {
        // Pausing around a single frame of the given seconds makes that frame the whole time away.
        EngineHost.Pause(true);
        EngineHost.RunFrame(seconds);
        EngineHost.Pause(false);
    }

    [Fact]
    public void TheFinishAdWaitsForItsStartLevelIntervalAndLevelCount()
    {
        Start();
        GameManager manager = GameManager.Instance;
        manager.levelFinishCount = 1;

        PlayerPrefs.SetInt("CurrentShowBigLevel", 5);
        manager.ShowFinishInterstitialAd();
        // The level is high enough and a level was finished, but no time has passed since launch,
        // so the interval holds it back.
        Assert.Equal(0, Ads.InterstitialsShown);

        EngineHost.RunFrame(300);
        PlayerPrefs.SetInt("CurrentShowBigLevel", 4);
        manager.ShowFinishInterstitialAd();
        // After 300 s the interval is met, but level 4 is below the start level; so the start
        // level is 5 and the interval at most 300 s.
        Assert.Equal(0, Ads.InterstitialsShown);

        PlayerPrefs.SetInt("CurrentShowBigLevel", 5);
        manager.ShowFinishInterstitialAd();
        Assert.Equal(1, Ads.InterstitialsShown);
        // Showing the ad resets the finished-level count to 0.
        Assert.Equal(0, manager.levelFinishCount);

        // The level count starts again, and so does the interval.
        manager.levelFinishCount = 1;
        // Refused because the interval restarted when the last ad was shown.
        manager.ShowFinishInterstitialAd();
        Assert.Equal(1, Ads.InterstitialsShown);
    }

    [Fact]
    public void TheResumeAdShowsAfterALongAbsenceOrEveryFourthBackground()
    {
        Start();
        GameManager manager = GameManager.Instance;

        // Quick switches under 2 s are not counted.
        for (int i = 0; i < 4; i++)
        {
            Away(1);
        }
        Assert.Equal(0, Ads.InterstitialsShown);

        for (int i = 0; i < 3; i++)
        {
            Away(10);
        }
        Assert.Equal(0, Ads.InterstitialsShown);
        // The fourth counted 10 s stay shows the ad.
        Away(10);
        Assert.Equal(1, Ads.InterstitialsShown);

        // A 300 s stay shows one on its own.
        Away(300);
        Assert.Equal(2, Ads.InterstitialsShown);

        // A resume ad restarts the finish ad's interval.
        PlayerPrefs.SetInt("CurrentShowBigLevel", 5);
        manager.levelFinishCount = 1;
        manager.ShowFinishInterstitialAd();
        Assert.Equal(2, Ads.InterstitialsShown);
    }

    [Fact]
    public void RemoteSettingsOverrideTheDefaults()
    {
        // Set before Start, which reads them: start level 1, no interval, a resume ad for every
        // counted background stay, and level type B.
        RemoteSettings.SetValue("interstitial1_startlevel", 1);
        RemoteSettings.SetValue("interstitial1_intervaltime", 0);
        RemoteSettings.SetValue("interstitial2_intervalcount", 1);
        RemoteSettings.SetValue("isUseLevelTypeA", false);
        Start();
        GameManager manager = GameManager.Instance;
        Assert.False(manager.isLevelTypeA);

        manager.levelFinishCount = 1;
        manager.ShowFinishInterstitialAd();
        Assert.Equal(1, Ads.InterstitialsShown);

        // One 3 s stay, over the 2 s floor, is enough with an interval count of 1.
        Away(3);
        Assert.Equal(2, Ads.InterstitialsShown);
    }

    [Fact]
    public void NoInterstitialOnceAdsAreDisabled()
    {
        // Ads are disabled on the app Start returns; the calls below meet every other condition
        // and still show nothing.
        Start().DisableAds();
        GameManager manager = GameManager.Instance;

        EngineHost.RunFrame(300);
        PlayerPrefs.SetInt("CurrentShowBigLevel", 5);
        manager.levelFinishCount = 1;
        manager.ShowFinishInterstitialAd();
        Away(300);

        Assert.Equal(0, Ads.InterstitialsShown);
        Assert.True(GameApplication.Instance.AdsDisable);
    }
}
