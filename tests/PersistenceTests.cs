/*
 * Checks that progress survives a restart: one launch advances levels, adds coins, unlocks and
 * selects ball 2, levels Flower, mutes music and quits, and a second launch must read every value
 * back.
 */
using UnityEngine;
using Xunit;

public class PersistenceTests : GameTest
{
    [Fact]
    public void ProgressCoinsUnlocksSkillsAndSettingsSurviveAQuitAndANewStart()
    {
        Start();
        GameManager manager = GameManager.Instance;
        // Four advances from a fresh start are expected to reach big level 2, shown as 2-1.
        for (int i = 0; i < 4; i++)
        {
            manager.SetCurrentLevelToNext();
        }
        manager.AddCoin(50);
        manager.UnlockItem("ball:2");
        manager.SetCurrentBallNo(2);
        SkillManager.Instance.AddSkill(SkillManager.SkillType.Flower, 2);
        SampleSound2D.IsBackgroundMute = true;
        EngineHost.Quit();

        // Reusing the first launch's data path lets the new launch read what was stored up to
        // Quit.
        NewLaunch(Application.persistentDataPath);
        Start();
        manager = GameManager.Instance;
        Assert.Equal(2, manager.GetCurrentBigLevel());
        Assert.Equal("2-1", manager.GetCurrentShowLevel());
        Assert.Equal(50, manager.GetCurrentCoin());
        Assert.Equal(GameManager.LockType.Unlock, manager.GetItemLockState("ball:2"));
        Assert.Equal(2, manager.GetCurrentBallNo());
        Assert.Equal(2, SkillManager.Instance.GetSkillLevel(SkillManager.SkillType.Flower));
        Assert.True(SampleSound2D.IsBackgroundMute);
        Assert.False(SampleSound2D.IsSoundEffectMute);
        // A second launch on the same day counts the launch, not another day.
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("TotalPlayDay"), PlayerPrefs.GetInt(DateUtils.GetDateToday())));
    }
}
