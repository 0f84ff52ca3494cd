/*
 * Walks the level position: CurrentBigLevel and CurrentShowBigLevel in PlayerPrefs, plus the sub
 * level and real level name from GameManager. Normal play has three sub levels per big level, the
 * third a chest level. From big level 34 on, play is endless. The stored big level stays 34 while
 * the shown one counts on through a shuffled list of 93 real levels, and the list is rebuilt once
 * its 31 big levels are used up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelProgressTests : GameTest
{
    /// <summary>
    /// Both prefs read as 1 when unset.
    /// </summary>
    static (int big, int show, int sub, string real) At(GameManager gm) =>
        (PlayerPrefs.GetInt("CurrentBigLevel", 1), PlayerPrefs.GetInt("CurrentShowBigLevel", 1), gm.GetCurrentSubLevel(), gm.GetCurrentRealLevel());

    [Fact]
    public void SubLevelsAdvanceThroughBigLevelsKeptInPlayerPrefs()
    {
        Start();
        GameManager gm = GameManager.Instance;

        // Going back from the very first sub level stays at 1-1.
        gm.SetCurrentLevelToPrev();
        Assert.Equal((1, 1, 1, "level1"), At(gm));
        gm.SetCurrentLevelToNext();
        gm.SetCurrentLevelToNext();
        Assert.Equal((1, 1, 3, "chestlevel1"), At(gm));
        gm.SetCurrentLevelToNext();
        // Past sub level 3, both big levels move to 2 and the sub level returns to 1.
        Assert.Equal((2, 2, 1, "level3"), At(gm));
        gm.SetCurrentLevelToPrev();
        Assert.Equal((1, 1, 3, "chestlevel1"), At(gm));
        gm.SetCurrentLevelToNext();
        gm.SetCurrentLevelToNext();
        // From 2-2, NextBigLevel skips the rest of big level 2 and lands on 3-1.
        gm.SetCurrentLevelToNextBigLevel();
        Assert.Equal((3, 3, 1, "level5"), At(gm));
    }

    /// <summary>
    /// Chest levels are given difficulty 0 without a template lookup.
    /// </summary>
    static int Difficulty(string key) => key.Contains("chestlevel") ? 0 : RealLevelTemplate.Tem(key).Difficult;

    [Fact]
    public void EndlessModeServes93ShuffledLevelsAndRebuildsAfter31BigLevels()
    {
        PlayerPrefs.SetInt("CurrentBigLevel", 34);
        PlayerPrefs.SetInt("CurrentShowBigLevel", 34);
        Start();
        GameManager gm = GameManager.Instance;
        List<string> list = gm.mEndlessLevelList.ToList();

        Assert.True(gm.IsEndlessMode());
        Assert.Equal(93, list.Distinct().Count());
        for (int i = 0; i < 31; i++)
        {
            // Each group of three is two levels and a chest, with difficulties 1 and 2 in every
            // third group starting at the first, else 2 and 3.
            Assert.Equal(i % 3 == 0 ? new[] { 1, 2, 0 } : new[] { 2, 3, 0 }, list.Skip(i * 3).Take(3).Select(Difficulty));
        }
        Assert.Equal((34, 34, 1, list[0]), At(gm));
        gm.SetCurrentLevelToNext();
        gm.SetCurrentLevelToNext();
        gm.SetCurrentLevelToNext();
        // Three steps finish one endless big level: shown 35 and list index 3, while the stored
        // level stays 34.
        Assert.Equal((34, 35, 1, list[3]), At(gm));

        for (int i = 0; i < 29; i++) gm.SetCurrentLevelToNextBigLevel();
        gm.SetCurrentLevelToNext();
        gm.SetCurrentLevelToNext();
        // Worked number: 29 big levels take shown 35 to 64 and the list to group 30 (index 90),
        // and two more steps reach sub level 3 at index 92.
        Assert.Equal((34, 64, 3, list[92]), At(gm));

        // Finishing group 31 rebuilds the list in a new order, and the shown level keeps counting.
        gm.SetCurrentLevelToNext();
        Assert.Equal(93, gm.mEndlessLevelList.Count);
        Assert.NotEqual(list, gm.mEndlessLevelList);
        Assert.Equal((34, 65, 1, gm.mEndlessLevelList[0]), At(gm));
    }

    [Fact]
    public void FinishingBigLevel33EntersEndlessMode()
    {
        PlayerPrefs.SetInt("CurrentBigLevel", 33);
        Start();
        GameManager gm = GameManager.Instance;
        Assert.False(gm.IsEndlessMode());
        // Big level 33 starts on real level65.
        Assert.Equal("level65", gm.GetCurrentRealLevel());

        gm.SetCurrentLevelToNextBigLevel();
        Assert.True(gm.IsEndlessMode());
        Assert.Equal(gm.mEndlessLevelList[0], gm.GetCurrentRealLevel());
        Assert.Equal(1, Difficulty(gm.GetCurrentRealLevel()));

        // No bigLevelStart event in endless mode.
        gm.SubLevelStart();
        Assert.Equal(new[] { "levelstart" }, Platform.Analytics.Events.Select(e => e.name));
        // The levelstart event carries the real level taken from the endless list.
        Assert.Equal(gm.mEndlessLevelList[0], Platform.Analytics.Events[0].values["realLevel"]);
    }
}
