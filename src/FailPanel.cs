/*
 * Level-failure panel. On awake it wires whichever of the Reborn, Retry, Nothanks and Skip buttons
 * the prefab contains, fills in level progress, shows Skip only past a death threshold, and shows
 * the lose-skill notice only while skills are held. Reborn and Skip both go through
 * WatchRebornVideo, which grants their reward only after a finished rewarded ad. Retry resets the
 * level and Skip advances to the next big level, and both then reload the active scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FailPanel : EffectWidget
{
    protected override void SuperOnAwake()
    {
        var rebornBtn = CandyUtils.FindComponent<Button>(gameObject, "Reborn");
        var retryBtn = CandyUtils.FindComponent<Button>(gameObject, "Retry");
        var noThanksBtn = CandyUtils.FindComponent<Button>(gameObject, "Nothanks");
        var skipBtn = CandyUtils.FindComponent<Button>(gameObject, "Skip");
        
        // Every button is optional, so each lookup is null-checked before it is wired.
        if(rebornBtn)
        {
            //有倒计时
            if (CandyUtils.FindGameObject(gameObject, "@Fail:Addtime"))
            {
                rebornBtn.onClick.AddListener(OnRebornAddTimeClick);
            }
            else
            {
                rebornBtn.onClick.AddListener(OnRebornClick);
            }
        }

        if(retryBtn)
        {
            retryBtn.onClick.AddListener(OnRetryClick);
        }

        if (noThanksBtn)
        {
            noThanksBtn.onClick.AddListener(OnNoThanksClick);
        }
        
        if (skipBtn)
        {
            skipBtn.onClick.AddListener(OnSkipClick);
        }

        //是否显示
        if (skipBtn)
        {
            // Skip shows only when mBigLevelDieTime is above 3: a value of 4 shows it and 3 hides
            // it.
            if (Singleton<GameManager>.Instance.mBigLevelDieTime > 3)
            {
                skipBtn.gameObject.SetActive(true);
            }
            else
            {
                skipBtn.gameObject.SetActive(false);
            }
        }
        
        SetLevelInfo();
        
        CandyUtils.AutoSetLabel(gameObject);


        GameObject loseSkillGo = CandyUtils.FindGameObject(gameObject, "@Fail:Loseskill");
        //当前是否拥有技能
        if (loseSkillGo)
        {
            if (Singleton<SkillManager>.Instance.currentSkillDict.Count > 0)
            {
                loseSkillGo.SetActive(true);
            }
            else
            {
                loseSkillGo.SetActive(false);
            }
        }
    }

    protected override void SuperOnStart()
    {
        
    }
    
    void OnRebornClick()
    {
        WatchRebornVideo(() =>
        {
            // Time is added before LevelReborn, and the game is left paused afterwards.
            Singleton<GameManager>.Instance.mCurrentLeftTime += 5;
            Singleton<GameManager>.Instance.LevelReborn();
            Singleton<GameManager>.Instance.PauseGame();
        }, "dieReborn");
    }

    void OnRebornAddTimeClick()
    {
        WatchRebornVideo(() =>
        {
            Singleton<GameManager>.Instance.mCurrentLeftTime += 10;
            Singleton<GameManager>.Instance.LevelReborn();
            Singleton<GameManager>.Instance.PauseGame();
        }, "noTimeReborn");
    }

    /**
     * 复活实现
     */
    void WatchRebornVideo(ED_Void callback, string type="")
    {
        // An empty type is logged as reborn.
        if (type == "")
        {
            type = "reborn";
        }
     
        // Each outcome sends one rewardedVideo event with the level, real level and type, plus
        // action ok, or action fail with reason cancel or notready.
        if (GameApplication.Instance.IsIncentivizedAdAvailable())
        {
            GameApplication.Instance.ShowIncentivizedAd((isFinish) =>
            {
                if (isFinish)
                {
                    GameApplication.Instance.UnityAnalyticsCustom("rewardedVideo", new Dictionary<string, object>()
                    {
                        {"level", Singleton<GameManager>.Instance.GetCurrentShowLevel() },
                        {"realLevel", Singleton<GameManager>.Instance.GetCurrentRealLevel() },
                        {"type", type},
                        {"action", "ok"}
                    });

                    // The fade-out destroys the panel only when its tween completes, so the
                    // callback below still runs while the panel exists.
                    FadeOutAndDestroy();

                    callback?.Invoke();
                }
                else
                {
                    // An unfinished ad leaves the panel open and grants nothing.
                    GameApplication.Instance.UnityAnalyticsCustom("rewardedVideo", new Dictionary<string, object>()
                    {
                        {"level", Singleton<GameManager>.Instance.GetCurrentShowLevel() },
                        {"realLevel", Singleton<GameManager>.Instance.GetCurrentRealLevel() },
                        {"type", type},
                        {"action", "fail"},
                        {"reason", "cancel"}
                    });
                }
            });
        }
        else
        {
            GameApplication.Instance.UnityAnalyticsCustom("rewardedVideo", new Dictionary<string, object>()
            {
                {"level", Singleton<GameManager>.Instance.GetCurrentShowLevel() },
                {"realLevel", Singleton<GameManager>.Instance.GetCurrentRealLevel() },
                {"type", type},
                {"action", "fail"},
                {"reason", "notready"}
            });
                
            // With no ad ready, a fly-tip panel is created under Canvas showing the tips:noad
            // template text, and the failure panel stays open.
            PanelManager.Create<FlyTipPanel>(
                "UI/Prefabs/FlyTextUI", GameObject.Find("Canvas"), (panel) =>
                {
                    panel.SetText(StringTemplate.Tem("tips:noad").text);
                }
            );
        }
    }

    void OnRetryClick()
    {
        if (!CandyUtils.CanClick("retry", 0.5f))
        {
            return;
        }

        // Sends the skill list, the skill count and mBigLevelFinishBeforeDie together with the
        // levels, then resets the level and reloads the active scene via LoadingScene.
        GameApplication.Instance.UnityAnalyticsCustom("levelfail", new Dictionary<string, object>()
        {
            {"level", Singleton<GameManager>.Instance.GetCurrentShowLevel() },
            {"realLevel", Singleton<GameManager>.Instance.GetCurrentRealLevel() },
            {"skill" , Singleton<SkillManager>.Instance.CurrentSkillToString() },
            {"skillCount" , Singleton<SkillManager>.Instance.CurrentSkillCount() },
            {"count" , Singleton<GameManager>.Instance.mBigLevelFinishBeforeDie }
        });
        
        //reset
        Singleton<GameManager>.Instance.ResetCurrentLevel();
        
        LoadingScene.GotoScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, "LoadingScene");
    }

    void OnNoThanksClick()
    {
        if (CandyUtils.CanClick("OnNoThanksClick", 0.5f))
        {
            // Only plays the Fail1Panel@Idle animation state; it neither closes the panel nor
            // changes game state here.
            gameObject.GetComponent<Animator>().Play("Fail1Panel@Idle");
        }
    }
    
    void OnSkipClick()
    {
        if (!CandyUtils.CanClick("skip", 0.5f))
        {
            return;
        }
        
        // Skipping requires a finished rewarded ad, logged with type skip; without one, nothing is
        // skipped.
        WatchRebornVideo(() =>
        {
            // The levelskip event records the reborn count and the rounded real seconds since the
            // sub-level started, e.g. 130.6 - 100.2 = 30.4 gives 30.
            GameApplication.Instance.UnityAnalyticsCustom("levelskip", new Dictionary<string, object>()
            {
                {"level", Singleton<GameManager>.Instance.GetCurrentShowLevel() },
                {"realLevel", Singleton<GameManager>.Instance.GetCurrentRealLevel() },
                {"reborn" , Singleton<GameManager>.Instance.rebornCount },
                {"realTime" , Mathf.RoundToInt(Time.realtimeSinceStartup - Singleton<GameManager>.Instance.mCurrentSubLevelRealStartTime) },
            });
            
            Singleton<GameManager>.Instance.SetCurrentLevelToNextBigLevel();
            LoadingScene.GotoScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, "LoadingScene");
        }, "skip");
    }

    public void SetLevelInfo()
    {
        //获取 当前等级 下一等级
        GameObject levelLayerGo = CandyUtils.FindGameObject(gameObject, "LevelLayer");
        Text nowBigLevel = CandyUtils.FindComponent<Text>(CandyUtils.FindGameObject(levelLayerGo, "NowLevel"),
            "num");
        Text nextBigLevel = CandyUtils.FindComponent<Text>(CandyUtils.FindGameObject(levelLayerGo, "NextLevel"),
            "num");
        
        
        
        int nowlevel = Singleton<GameManager>.Instance.GetCurrentShowBigLevel();
        // The next level shown is the displayed big level plus one, e.g. 7 and 8.
        int nextlevel = nowlevel + 1;

        nowBigLevel.text = nowlevel.ToString();
        nextBigLevel.text = nextlevel.ToString();
        

        // Boxes 1 to 3 show sub-level progress. Boxes before the current sub-level show fill, the
        // current one shows now, and later ones show neither. With sub-level 2, box 1 is filled,
        // box 2 is marked now and box 3 is blank. A sub-level above 3 fills all three boxes, and 0
        // leaves them all blank.
        int sublevel = Singleton<GameManager>.Instance.GetCurrentSubLevel();

        for (int i = 1; i <= 3; i++)
        {
            //获取now,fill
            GameObject oneBoxGo = CandyUtils.FindGameObject(levelLayerGo, i.ToString());
            
            GameObject nowGo = CandyUtils.FindGameObject(oneBoxGo, "now");
            GameObject fillGo = CandyUtils.FindGameObject(oneBoxGo, "fill");

            if (i == sublevel)
            {
                nowGo.SetActive(true);
                fillGo.SetActive(false);
            } else if (i < sublevel)
            {
                fillGo.SetActive(true);
                nowGo.SetActive(false);
            }
            else
            {
                fillGo.SetActive(false);
                nowGo.SetActive(false);
            }
        }
    }
}
