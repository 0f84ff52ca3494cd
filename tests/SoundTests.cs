/*
 * Tests SampleSound2D: effects on pooled AudioSources of the app object, effect settings read from
 * a CSV row, background music fade and mute flags kept in PlayerPrefs, and the SettingUI vibrate
 * switch that gates haptics.
 */
using System.Globalization;
using System.Linq;
using Platform;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests : GameTest
{
    [Fact]
    public void EffectsPlayByKeyOnPooledSourcesThatAreReusedWhenIdle()
    {
        GameApplication app = Start();

        SampleSound2D.PlayEffect("Coin");
        SampleSound2D.PlayEffect("Buy");
        Assert.Equal(2, app.GetComponents<AudioSource>().Length);
        Assert.True(SampleSound2D.IsEffectPlaying("Coin"));
        Assert.Equal("Coin", SampleSound2D.QueryEffect("Coin").clip.name);

        // An unknown key only warns.
        SampleSound2D.PlayEffect("NoSuchKey");
        Assert.False(SampleSound2D.IsEffectPlaying("NoSuchKey"));

        // After 1.1 s Coin has ended, so playing it again reuses an idle source and the count
        // stays at 2.
        EngineHost.Run(1.1f);
        Assert.False(SampleSound2D.IsEffectPlaying("Coin"));
        SampleSound2D.PlayEffect("Coin");
        Assert.Equal(2, app.GetComponents<AudioSource>().Length);

        SampleSound2D.StopEffect("Coin");
        Assert.False(SampleSound2D.IsEffectPlaying("Coin"));
    }

    [Fact]
    public void EffectSettingsReadAlikeWhereTheLanguageWritesDecimalsWithAComma()
    {
        ConfigManager.Initialize();
        // The fields split by %^% are key, path, delay 0.25, volume 0.5 and a flag. The
        // comma-decimal culture is set before the first read, and both numbers must still come out
        // as 0.25 and 0.5.
        SoundTemplate.SetSerializeCsv("Coin%^%Sounds/Coin%^%0.25%^%0.5%^%false");
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");

        Assert.Equal((0.25f, 0.5f), (SoundTemplate.Tem("Coin").Delay, SoundTemplate.Tem("Coin").volume));
    }

    [Fact]
    public void BackgroundMusicFadesInAndMuteSettingsAreKeptAndApplied()
    {
        GameApplication app = Start();

        // The music starts at volume 0 and rises over the fade. At 0.5 s it sits between 0.1 and
        // 0.99, and by 1.1 s it reaches the BGM2 template volume.
        SampleSound2D.PlayBackground("BGM2", 1f);
        AudioSource music = app.GetComponents<AudioSource>().Single();
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal(0, music.volume);
        EngineHost.Run(0.5f);
        Assert.InRange(music.volume, 0.1f, 0.99f);
        // Asking again for the playing music does not restart the fade.
        SampleSound2D.PlayBackground("BGM2", 1f);
        EngineHost.Run(0.6f);
        Assert.Equal(SoundTemplate.Tem("BGM2").volume, music.volume);

        SampleSound2D.IsBackgroundMute = true;
        SampleSound2D.IsSoundEffectMute = true;
        SampleSound2D.PlayEffect("Coin");
        Assert.True(music.mute);
        Assert.True(SampleSound2D.QueryEffect("Coin").mute);
        Assert.Equal(1, PlayerPrefs.GetInt("IsBackgroundMute"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsSoundEffectMute"));
    }

    [Fact]
    public void HapticsDoNothingOnceVibrationIsSwitchedOffInTheSettings()
    {
        GameApplication app = Start();
        GameObject root = new GameObject("Setting");
        // The root stays inactive until SettingUI holds the Vibrate entry. Unity runs Awake only
        // on activation, so setup sees the filled list.
        root.SetActive(false);
        foreach (string n in new[] { "settingBtn", "settingMask" })
        {
            GameObject child = new GameObject(n, typeof(Image), typeof(Button));
            child.transform.SetParent(root.transform);
        }
        root.AddComponent<SettingUI>().m_buttonNameList.Add(SettingUI.SettingBtnEnum.Vibrate);
        root.SetActive(true);

        app.TapticImpact(MTApplication.TapticImpactType.Heavy);
        Assert.Equal(new[] { "Heavy" }, Haptics.Impacts);

        // The first click stores 0 in is_vibrate_on, so the default impact is dropped. A second
        // click switches vibration back on, and that impact is recorded as Light.
        CandyUtils.FindComponent<Button>(root, "Vibrate").onClick.Invoke();
        Assert.Equal(0, PlayerPrefs.GetInt("is_vibrate_on"));
        app.TapticImpact();
        Assert.Single(Haptics.Impacts);

        CandyUtils.FindComponent<Button>(root, "Vibrate").onClick.Invoke();
        app.TapticImpact();
        Assert.Equal(new[] { "Heavy", "Light" }, Haptics.Impacts);
    }
}
