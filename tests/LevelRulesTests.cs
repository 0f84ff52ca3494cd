using System.Linq;
using Cinemachine;
using Platform;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class LevelRulesTests : GameTest
{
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

    static string[] Panels() => Object.FindObjectsOfType<FailPanel>().Select(p => p.gameObject.name).ToArray();

    [Fact]
    public void HittingEveryTargetFinishesOnceAndLaterFailsAreIgnored()
    {
        GameManager gm = StartLevel(2);
        gm.SubLevelStart();
        Assert.Equal(new[] { "levelstart", "bigLevelStart" }, Analytics.Events.Select(e => e.name));
        Assert.Equal("1-1", Analytics.Events[0].values["level"]);
        Assert.Equal("level1", Analytics.Events[0].values["realLevel"]);

        gm.DestroyTarget();
        Assert.Equal(0, finished);
        gm.DestroyTarget();
        gm.DestroyTarget();
        Assert.Equal(1, finished);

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
        Assert.Equal((1, 1, true, true), (failed, gm.mBigLevelDieTime, gm.IsPause(), GameManager.mIsFail));
        Assert.Equal(new[] { "Fail_Reborn_Panel(Clone)" }, Panels());

        gm.DestroyTarget();
        Assert.Equal(0, finished);

        gm.LevelReborn();
        Assert.Equal((false, false, 1), (gm.IsPause(), GameManager.mIsFail, gm.rebornCount));

        // The next attempt starts again, and a second death counts within the big level.
        gm.SetCurrentLevelToNext();
        gm.SubLevelStart();
        Assert.Equal(new[] { "levelstart", "bigLevelStart", "levelstart" }, Analytics.Events.Select(e => e.name));
        Assert.Equal(0, gm.rebornCount);
        gm.SetLevelTargetNum(1);
        gm.LevelFail();
        Assert.Equal(2, gm.mBigLevelDieTime);
        gm.SetCurrentLevelToNextBigLevel();
        Assert.Equal(0, gm.mBigLevelDieTime);

        // Once every target is hit (before the hit animations end) a fail is ignored.
        gm.SubLevelStart();
        gm.SetLevelTargetNum(1);
        gm.DestroyTargetNoAni();
        gm.LevelFail();
        Assert.Equal((2, false), (failed, gm.IsPause()));
    }

    [Fact]
    public void FailPanelDependsOnTimeSubLevelAndSkills()
    {
        GameManager gm = StartLevel(1);
        string Fail()
        {
            foreach (FailPanel p in Object.FindObjectsOfType<FailPanel>()) Object.DestroyImmediate(p.gameObject);
            gm.LevelFail();
            gm.LevelReborn();
            return Panels().Single();
        }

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

    [Fact]
    public void TheSkillMapShadowLeavesOnlyTheLevelsOwnTargetsToCount()
    {
        // The camera every level item reads when it wakes.
        GameObject camera = new GameObject("Camera");
        new GameObject("NormalCamera").AddComponent<CinemachineVirtualCamera>().transform.SetParent(camera.transform);
        GameObject level = new GameObject("Level");
        foreach (string map in new[] { "GroundMap", "SkillMap" })
        {
            new GameObject(map, typeof(Tilemap), typeof(TilemapRenderer), typeof(CompositeCollider2D), typeof(TilemapCollider2D), typeof(Rigidbody2D)).transform.SetParent(level.transform);
        }
        new GameObject("Target").AddComponent<Target>().transform.SetParent(CandyUtils.FindGameObject(level, "SkillMap").transform);

        level.AddComponent<LevelShadow>().SetSkillMapShadow();
        Assert.Single(level.GetComponentsInChildren<Target>());
    }
}
