/*
 * Checks what GameApplication's start sets up: frame rate, sound delegates, sign-in,
 * notifications, single touch and the loading scene. It also covers singleton lookup after a scene
 * change, the Windows editor start path, and local reminders scheduled on focus loss.
 */
using System.Linq;
using Platform;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartSetsUpTheApplicationAndRequestsTheGameScene()
    {
        GameApplication app = Start();

        Assert.Equal(60, Application.targetFrameRate);
        Assert.NotNull(SampleSound2D.OnKey2Audio);
        Assert.NotNull(SampleSound2D.OnKey2AudioNoParam);
        Assert.True(Social.localUser.authenticated);
        Assert.True(LocalNotifications.Registered);
        Assert.False(Input.multiTouchEnabled);
        Assert.True(LoadingScene.Loading);
        // Outside the Windows editor, only LoadingScene has been loaded so far.
        Assert.Equal(new[] { "LoadingScene" }, SceneManager.loadedScenes);
        Assert.Same(app, GameApplication.Instance);
        Assert.NotNull(app.GetComponent<Sound2D>());

        // Sound2D exists, so effects play through it.
        SampleSound2D.PlayEffect("Coin");
        Assert.True(SampleSound2D.IsEffectPlaying("Coin"));
    }

    [Fact]
    public void ASingletonPlacedInASceneIsFoundAgainAfterTheSceneChanges()
    {
        Start();
        // PoolManager is made in the current scene before GameScene loads; one frame later
        // Instance must still find it.
        new GameObject("PoolManager").AddComponent<PoolManager>();
        SceneManager.LoadScene("GameScene");
        EngineHost.RunFrame(1f / 60);

        Assert.NotNull(PoolManager.Instance);
    }

    [Fact]
    public void StartInTheWindowsEditorKeepsTheOpenScene()
    {
        // The platform is set before Start so the editor path is taken, with no scene loaded.
        Application.platform = RuntimePlatform.WindowsEditor;
        Start();

        Assert.False(LoadingScene.Loading);
        Assert.Empty(SceneManager.loadedScenes);
    }

    [Fact]
    public void LosingFocusSchedulesTheThreeRemindersAndFocusClearsThem()
    {
        Start();

        EngineHost.Focus(false);
        Assert.Equal(new[] { StringTemplate.Tem("notify:nextday").text, StringTemplate.Tem("notify:thirdday").text, StringTemplate.Tem("notify:fourthday").text },
            LocalNotifications.Scheduled.Select(n => n.text));
        // The delays of 1, 3 and 4 days line up with the next-day, third-day and fourth-day texts.
        Assert.Equal(new[] { 1.0, 3.0, 4.0 }, LocalNotifications.Scheduled.Select(n => n.delay.TotalDays));

        // Losing focus again replaces them instead of adding three more.
        EngineHost.Focus(false);
        Assert.Equal(3, LocalNotifications.Scheduled.Count);

        EngineHost.Focus(true);
        Assert.Empty(LocalNotifications.Scheduled);
    }
}
