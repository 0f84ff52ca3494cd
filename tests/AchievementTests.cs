/*
 * Checks how achievements and the top score are reported from the shown big level, the
 * "CurrentShowBigLevel" pref. A multiple of ten reports one full progress, and a stored IsSubmit
 * flag stops it being sent again. A refused report is sent again on the next check. Android uses
 * its own ids, and a launch with no iPhone or Android platform set reports nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
    [Fact]
    public void EveryTenthLevelIsReportedOnceAndTheScoreIsTheShownBigLevel()
    {
        // Set before Start so the launch sees iPhone; the last test shows that without a platform
        // nothing is reported.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Start();
        GameAchievement achievement = Singleton<GameAchievement>.Instance;

        PlayerPrefs.SetInt("CurrentShowBigLevel", 10);
        achievement.CheckAchievement();
        // The second check at level 10 adds no report, since the first success stored IsSubmit10.
        achievement.CheckAchievement();
        achievement.SubmitTopScore();
        // SubmitTopScore already ran at 10, and 25 brings no new progress report, so the expected
        // list ends with the score of 10.
        PlayerPrefs.SetInt("CurrentShowBigLevel", 25);
        achievement.CheckAchievement();

        // Each recorded report is (kind, id, value); progress is sent as 100 for a reached level.
        Assert.Equal(new[] { ("progress", "Reach10", 100.0), ("score", "endlessTopScore", 10.0) }, Social.Reports);
        Assert.Equal(1, PlayerPrefs.GetInt("IsSubmit10"));
    }

    [Fact]
    public void AFailedReportIsTriedAgain()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        Start();
        // The first report is refused, so IsSubmit20 stays unset and the second check sends it
        // again.
        Social.ReportAnswer = false;
        PlayerPrefs.SetInt("CurrentShowBigLevel", 20);

        Singleton<GameAchievement>.Instance.CheckAchievement();
        Social.ReportAnswer = true;
        Singleton<GameAchievement>.Instance.CheckAchievement();

        // Two Reach20 reports: the refused one and the retry.
        Assert.Equal(2, Social.Reports.Count(r => r.id == "Reach20"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsSubmit20"));
    }

    [Fact]
    public void AndroidReportsUnderItsOwnIds()
    {
        Application.platform = RuntimePlatform.Android;
        Start();
        PlayerPrefs.SetInt("CurrentShowBigLevel", 30);

        Singleton<GameAchievement>.Instance.CheckAchievement();
        Singleton<GameAchievement>.Instance.SubmitTopScore();

        // Same calls and values as on iPhone, but with the Android ids.
        Assert.Equal(new[] { ("progress", "ACHIEVEMENT_ID_REACH30", 100.0), ("score", "LEADERBOARD_ID_TOP_SCORE", 30.0) }, Social.Reports);
    }

    [Fact]
    public void NothingIsReportedWhereLeaderboardsAreUnsupported()
    {
        Start();
        PlayerPrefs.SetInt("CurrentShowBigLevel", 10);

        Singleton<GameAchievement>.Instance.CheckAchievement();
        Singleton<GameAchievement>.Instance.SubmitTopScore();

        Assert.Empty(Social.Reports);
    }
}
