/*
 * Exercises SkillManager after Start: drawing skill boxes from a finite pool, stacking skills and
 * their effects, saving levels on quit and loading them on relaunch, clearing them after a failed
 * level, and the F4 key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using SkillType = SkillManager.SkillType;

public class SkillTests : GameTest
{
    [Fact]
    public void FirstDrawIsMissileThenAShuffledPoolOfFourOfEach()
    {
        Start();
        SkillManager skills = SkillManager.Instance;

        List<SkillType> draws = new List<SkillType>();
        // 28 draws empty the pool, which holds seven kinds with four of each, and Missile comes
        // first; the next draw gives None.
        for (int i = 0; i < 28; i++)
        {
            draws.Add(skills.NextSkillBox());
        }
        Assert.Equal(SkillType.Missile, draws[0]);
        Assert.All(draws.GroupBy(d => d), g => Assert.Equal(4, g.Count()));
        Assert.Equal(SkillType.None, skills.NextSkillBox());
    }

    [Fact]
    public void SkillComponentsApplyTheirEffectsAndGoBackToDefaults()
    {
        Start();
        SkillManager skills = SkillManager.Instance;

        // Aimline moves the defaults (2, 5) to (3, 7) at level 1 and to (6, 13) at level 4, so
        // each level adds one reflection and two length units.
        skills.AddSkill(SkillType.Aimline);
        Assert.Equal((3, 7), (skills.aimReflectTime, skills.aimLineMaxLength));
        skills.AddSkill(SkillType.Aimline, 3);
        Assert.Equal((6, 13), (skills.aimReflectTime, skills.aimLineMaxLength));
        // Stacking is capped at 4.
        skills.AddSkill(SkillType.Aimline, 2);
        Assert.Equal(4, skills.GetSkillLevel(SkillType.Aimline));

        // TimeSlow halves the default 0.05 to 0.025 at level 1 and gives 0.01 at level 4.
        skills.AddSkill(SkillType.TimeSlow);
        Assert.Equal(0.025f, skills.CurrentTimeScaleRatio);
        skills.AddSkill(SkillType.TimeSlow, 3);
        Assert.Equal(0.01f, skills.CurrentTimeScaleRatio);
        skills.RemoveSkill(SkillType.TimeSlow);
        // Unity destroys a component at the end of a frame, so one frame runs before the component
        // is checked.
        EngineHost.RunFrame(1f / 60);
        Assert.Null(skills.GetComponent<TimeSlowSkill>());
        Assert.Equal(0.05f, skills.CurrentTimeScaleRatio);

        skills.ResetSkill();
        Assert.Equal((2, 5), (skills.aimReflectTime, skills.aimLineMaxLength));
        Assert.True(skills.IsEmpty());
    }

    [Fact]
    public void SkillsAreSavedOnDestroyAndLoadedOnTheNextLaunch()
    {
        Start();
        SkillManager.Instance.AddSkill(SkillType.Missile, 2);
        SkillManager.Instance.AddSkill(SkillType.Bullet);
        EngineHost.Quit();
        // One digit per skill type holds its level, so Missile at 2 and Bullet at 1 appear as the
        // 2 and the 1 in the string.
        Assert.Equal("0020010", PlayerPrefs.GetString("skill"));

        NewLaunch(Application.persistentDataPath);
        Start();
        SkillManager skills = SkillManager.Instance;
        Assert.Equal(2, skills.GetSkillLevel(SkillType.Missile));
        Assert.Equal(1, skills.GetSkillLevel(SkillType.Bullet));
        Assert.Equal(3, skills.CurrentSkillCount());
        // The loaded levels are taken out of the pool.
        PlayerPrefs.SetInt("IsFirstSkill", 0);
        int missiles = 0;
        for (SkillType s = skills.NextSkillBox(); s != SkillType.None; s = skills.NextSkillBox())
        {
            missiles += s == SkillType.Missile ? 1 : 0;
        }
        Assert.Equal(2, missiles);
    }

    [Fact]
    public void AFailedRunClearsTheSavedSkills()
    {
        Start();
        GameManager.Instance.SetLevelTargetNum(1);
        SkillManager.Instance.AddSkill(SkillType.Shield);
        GameManager.Instance.LevelFail();
        EngineHost.Quit();

        Assert.Equal("0000000", PlayerPrefs.GetString("skill"));
    }

    [Fact]
    public void TheF4KeyAddsTheNextSkill()
    {
        Start();
        SkillManager skills = SkillManager.Instance;

        EngineHost.PressKey(KeyCode.F4);
        EngineHost.RunFrame(1f / 60);

        Assert.Equal(1, skills.GetSkillLevel(SkillType.Missile));
        Assert.Equal(1, skills.CurrentSkillCount());
    }
}
