/*
 * Covers the finish and fail rules in GameManager and the panels and level items they drive.
 * StartLevel launches and builds a Canvas with a CutScreen so panels can wake. It counts
 * OnLevelFinish and OnLevelFail, then starts a sub level with a target count. Tests count finishes
 * and fails, read the pause and fail flags, and find which FailPanel clone LevelFail spawned. The
 * later tests build panels and level objects by hand with the child names their components look
 * up, and check what those components do on wake or over frames.
 */
using System.Linq;
using Cinemachine;
using Platform;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

public class LevelRulesTests : GameTest
{
    /// <summary>
    /// Counters for the handlers added in StartLevel; xUnit makes a new instance for each test, so
    /// they start at 0.
    /// </summary>
    int finished, failed;

    GameManager StartLevel(int targets)
    {
        Start();
        // The scene's Canvas, so the fail panel's EffectWidget can wake.
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>();
        new GameObject("CutScreen").AddComponent<CanvasGroup>().transform.SetParent(canvas.transform);
        GameManager gm = GameManager.Instance;
        gm.OnLevelFinish += () => finished++;
        gm.OnLevelFail += () => failed++;
        gm.SubLevelStart();
        gm.SetLevelTargetNum(targets);
        return gm;
    }

    /// <summary>
    /// Names of every live FailPanel object; spawned ones carry the (Clone) suffix.
    /// </summary>
    static string[] Panels() => UnityEngine.Object.FindObjectsOfType<FailPanel>().Select(p => p.gameObject.name).ToArray();

    [Fact]
    public void HittingEveryTargetFinishesOnceAndLaterFailsAreIgnored()
    {
        GameManager gm = StartLevel(2);
        // A second SubLevelStart on the same sub level logs no more events.
        gm.SubLevelStart();
        Assert.Equal(new[] { "levelstart", "bigLevelStart" }, Analytics.Events.Select(e => e.name));
        // The level value is big-sub, here 1-1.
        Assert.Equal("1-1", Analytics.Events[0].values["level"]);
        Assert.Equal("level1", Analytics.Events[0].values["realLevel"]);

        gm.DestroyTarget();
        Assert.Equal(0, finished);
        gm.DestroyTarget();
        gm.DestroyTarget();
        // With 2 targets the second hit finishes, and a third hit adds no second finish.
        Assert.Equal(1, finished);

        // A fail after the finish is ignored: no count, no pause, no panel.
        gm.LevelFail();
        Assert.Equal(0, failed);
        Assert.False(gm.IsPause());
        Assert.Empty(Panels());
    }

    [Fact]
    public void FailPausesCountsAndRebornResumesWithoutFinishing()
    {
        GameManager gm = StartLevel(1);
        gm.LevelFail();
        // One fail is counted once, sets the big level's death count to 1, pauses the game and
        // sets the static mIsFail.
        Assert.Equal((1, 1, true, true), (failed, gm.mBigLevelDieTime, gm.IsPause(), GameManager.mIsFail));
        Assert.Equal(new[] { "Fail_Reborn_Panel(Clone)" }, Panels());

        // A hit while failed does not finish the level.
        gm.DestroyTarget();
        Assert.Equal(0, finished);

        gm.LevelReborn();
        // Reborn unpauses, clears mIsFail and counts one rebirth.
        Assert.Equal((false, false, 1), (gm.IsPause(), GameManager.mIsFail, gm.rebornCount));

        // The next attempt starts again, and a second death counts within the big level.
        gm.SetCurrentLevelToNext();
        gm.SubLevelStart();
        Assert.Equal(new[] { "levelstart", "bigLevelStart", "levelstart" }, Analytics.Events.Select(e => e.name));
        // A new sub level resets rebornCount but keeps mBigLevelDieTime, which the next fail takes
        // to 2.
        Assert.Equal(0, gm.rebornCount);
        gm.SetLevelTargetNum(1);
        gm.LevelFail();
        Assert.Equal(2, gm.mBigLevelDieTime);
        gm.SetCurrentLevelToNextBigLevel();
        // Moving to the next big level resets the death count.
        Assert.Equal(0, gm.mBigLevelDieTime);

        // Once every target is hit (before the hit animations end) a fail is ignored.
        gm.SubLevelStart();
        gm.SetLevelTargetNum(1);
        gm.DestroyTargetNoAni();
        gm.LevelFail();
        // The fail count stays 2 and the game is not paused.
        Assert.Equal((2, false), (failed, gm.IsPause()));
    }

    [Fact]
    public void FailPanelDependsOnTimeSubLevelAndSkills()
    {
        GameManager gm = StartLevel(1);
        // Clears old panels, fails, then reborns so the next fail starts unpaused, and returns the
        // name of the single panel spawned.
        string Fail()
        {
            foreach (FailPanel p in UnityEngine.Object.FindObjectsOfType<FailPanel>()) UnityEngine.Object.DestroyImmediate(p.gameObject);
            gm.LevelFail();
            gm.LevelReborn();
            return Panels().Single();
        }

        // Cases in order: total time 3 gives Fail2Panel, and so does no time left; holding a
        // shield gives the add-time panel; at sub level 2 with skills reset the add-time panel
        // again; with 0.5 s left the reborn panel.
        gm.mBigLevelTotalTime = 3;
        Assert.Equal("Fail2Panel(Clone)", Fail());
        gm.mCurrentLeftTime = 0;
        Assert.Equal("Fail2Panel(Clone)", Fail());
        SkillManager.Instance.AddSkill(SkillManager.SkillType.Shield);
        Assert.Equal("Fail_Addtime_Panel(Clone)", Fail());
        SkillManager.Instance.ResetSkill();
        gm.SetCurrentLevelToNext();
        Assert.Equal("Fail_Addtime_Panel(Clone)", Fail());
        gm.mCurrentLeftTime = 0.5f;
        Assert.Equal("Fail_Reborn_Panel(Clone)", Fail());
    }

    /// <summary>The level pips both panels fill in: "NowLevel" and "NextLevel" numbers and boxes "1" to "3".</summary>
    static GameObject LevelLayer(GameObject panel)
    {
        GameObject levelLayer = Child(panel, "LevelLayer");
        Child(Child(levelLayer, "NowLevel"), "num", typeof(Text));
        Child(Child(levelLayer, "NextLevel"), "num", typeof(Text));
        for (int i = 1; i <= 3; i++)
        {
            GameObject box = Child(levelLayer, i.ToString());
            Child(box, "now");
            Child(box, "fill");
        }
        return levelLayer;
    }

    [Fact]
    public void AFailPanelWithoutASkipButtonStillShowsTheLevels()
    {
        StartLevel(1);
        GameObject panel = new GameObject("Fail2Panel");
        GameObject levelLayer = LevelLayer(panel);
        // Only a Retry button: no skip button is built.
        Child(panel, "Retry", typeof(Button));

        panel.AddComponent<FailPanel>();
        // At big level 1 the NextLevel number reads 2 even without a skip button.
        Assert.Equal("2", CandyUtils.FindComponent<Text>(CandyUtils.FindGameObject(levelLayer, "NextLevel"), "num").text);
    }

    [Fact]
    public void OnlyTheFirstInLevelPanelOfARunOpensOnHome()
    {
        StartLevel(1);
        (string, bool) Open()
        {
            // Each call builds a fresh InLevelPanel and returns its animator state and whether the
            // start hint shows.
            GameObject panel = new GameObject("InLevelPanel", typeof(Animator));
            Child(panel, "LogoLayer");
            GameObject hints = Child(panel, "HintLayer");
            GameObject start = Child(hints, "@Inlevel:Hintstart");
            Child(hints, "@Inlevel:HintContinue");
            LevelLayer(panel);
            Child(Child(panel, "TimeLayer"), "Time", typeof(Text));
            Child(panel, "TimeTextRoot", typeof(Animator));
            panel.AddComponent<InLevelPanel>();
            return (panel.GetComponent<Animator>().currentState, start.activeSelf);
        }

        Assert.Equal(("InLevelPanel@HomeIn", true), Open());
        // The second panel of the run plays the plain In state and hides the start hint.
        Assert.Equal(("InLevelPanel@In", false), Open());
    }

    /// <summary>The camera every level item reads when it wakes.</summary>
    static void LevelCamera()
    {
        Child(new GameObject("Camera"), "NormalCamera", typeof(CinemachineVirtualCamera));
    }

    [Fact]
    public void APingPongWallPatrolsBackAlongItsWaypoints()
    {
        Start();
        LevelCamera();
        GameObject wall = new GameObject("Prohibit");
        GameObject moveWall = Child(wall, "MoveWall");
        // Local waypoints 4 units apart, so each leg takes 0.8 s at speed 5.
        Vector3[] points = { new Vector3(1, 0, 0), new Vector3(5, 0, 0), new Vector3(5, 4, 0) };
        for (int i = 0; i < points.Length; i++)
        {
            Child(wall, "WayPoint (" + (i + 1) + ")").transform.localPosition = points[i];
        }
        // PingPong turns back at the last waypoint.
        wall.AddComponent<Prohibit>().loopType = Prohibit.LoopType.PingPong;

        // 0.8 s a segment at speed 5, then a 1 s wait: at the far end by 2.6 s, back at the middle by 4.4 s.
        EngineHost.Run(3f);
        Assert.Equal(points[2], moveWall.transform.localPosition);
        EngineHost.Run(2f);
        Assert.Equal(points[1], moveWall.transform.localPosition);
    }

    [Fact]
    public void TheSkillMapShadowLeavesOnlyTheLevelsOwnTargetsToCount()
    {
        LevelCamera();
        GameObject level = new GameObject("Level");
        foreach (string map in new[] { "GroundMap", "SkillMap" })
        {
            Child(level, map, typeof(Tilemap), typeof(TilemapRenderer), typeof(CompositeCollider2D), typeof(TilemapCollider2D), typeof(Rigidbody2D));
        }
        // The one Target placed in the level, under SkillMap.
        Child(CandyUtils.FindGameObject(level, "SkillMap"), "Target", typeof(Target));

        level.AddComponent<LevelShadow>().SetSkillMapShadow();
        // After the shadow is built the level holds exactly one Target.
        Assert.Single(level.GetComponentsInChildren<Target>());
    }
}
