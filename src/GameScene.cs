/*
 * Runs the play scene. Awake finds scene objects, instantiates the current level prefab,
 * subscribes to GameManager's level-finish event and leaves the game paused. Start shows any
 * tutorial and fires OnLevelLoadFinish once loading ends. Finishing a sub-level opens the success
 * panel on sub-level 3; otherwise the next level is built beside the current one, both slide, and
 * the old ball jumps across. Update runs the shared countdown while unpaused and shows fail text.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;


public class GameScene : MonoBehaviour
{
    private GameObject mGameLevelGo;
    /// <summary>
    /// Its world position is where each next level is built before sliding in.
    /// </summary>
    private GameObject mNextLevelPosGo;
    private InLevelPanel mInLevelPanel;
    private HandlePanel mHandlePanel;
    /// <summary>
    /// The level in play; it is replaced only when the transition tween completes.
    /// </summary>
    private GameObject mCurrentLevelGo;
    private GameObject mNextLevelGo;
    private GameObject mNoTimeHintGo;

    private Animator mTimeTextRootAnimator;

    private void Awake()
    {
        mGameLevelGo = GameObject.Find("Game");
        mNextLevelPosGo = CandyUtils.FindGameObject(mGameLevelGo, "NextLevelPos");
        mInLevelPanel = CandyUtils.FindComponent<InLevelPanel>(GameObject.Find("Canvas"), "InLevelPanel");
        mHandlePanel = CandyUtils.FindComponent<HandlePanel>(GameObject.Find("Canvas"), "HandlePanel");
        mNoTimeHintGo = CandyUtils.FindGameObject("Canvas", "NoTimeHint");

        mTimeTextRootAnimator = CandyUtils.FindGameObject(mInLevelPanel.gameObject, "TimeTextRoot").GetComponent<Animator>();
        LoadCurrentLevel();
        GameManager.Instance.OnLevelFinish += OnLevelFinish;
        // PauseGame stops Update's countdown, so the timer stays still until the game is unpaused.
        GameManager.Instance.PauseGame();
        GameManager.Instance.BigLevelStart();
    }

    /// <summary>
    /// Unsubscribes unless GameManager.applicationIsQuitting is true, so GameManager.Instance is
    /// not touched during shutdown.
    /// </summary>
    private void OnDestroy()
    {
        if (GameManager.applicationIsQuitting == false)
            GameManager.Instance.OnLevelFinish -= OnLevelFinish;
    }

    private void Start()
    {
        ShowTutorial();
        mInLevelPanel.SetTimeText(GameManager.Instance.mCurrentLeftTime);
        StartCoroutine(LoadingFinish());


        SampleSound2D.PlayBackground("BGM2");
    }

    /// <summary>
    /// Checks LoadingScene.Loading each frame and invokes OnLevelLoadFinish once it is false;
    /// LoadLevelWithAni invokes the same event after each switch.
    /// </summary>
    IEnumerator LoadingFinish()
    {
        yield return new WaitUntil(() => { return LoadingScene.Loading == false; });
        GameManager.Instance.OnLevelLoadFinish?.Invoke();
    }

    private void LoadCurrentLevel()
    {
        string realLevelName = GameManager.Instance.GetCurrentRealLevel();
        GameObject levelGo = CandyUtils.InstantiatePrefab("Entities/Prefabs/Level/finish/" + realLevelName, mGameLevelGo);
        levelGo.name = "currentLevel";
        mCurrentLevelGo = levelGo;

        // SkillMap is shown and shadowed only when a skill box is to be created, and it is toggled
        // before targets are counted.
        GameObject skillMap = CandyUtils.FindGameObject(levelGo, "SkillMap");
        if (GameManager.Instance.IsCreateSkillBox())
        {
            if (skillMap)
            {
                skillMap.SetActive(true);
                levelGo.GetComponent<LevelShadow>().SetSkillMapShadow();
            }
        }
        else
        {
            if (skillMap)
                skillMap.SetActive(false);
        }

        GameManager.Instance.SetLevelTargetNum(GetTargetNumbers(levelGo));

        Debug.Log("current Real Level:" + realLevelName);

        var ball = CandyUtils.FindGameObject(mCurrentLevelGo, "ball");
        // The ball starts rotated 180 degrees about z, the same rotation the transition gives the
        // new ball.
        ball.transform.localEulerAngles = new Vector3(0, 0, 180f);
    }

    private int GetTargetNumbers(GameObject levelGo)
    {
        // GetComponentsInChildren skips inactive objects by default, so targets under a hidden
        // SkillMap are not counted.
        return levelGo.GetComponentsInChildren<Target>().Length;
    }

    private void LoadNextLevel()
    {
        // Advances GameManager's level index first, because LoadLevelWithAni reads the new real
        // level from it.
        GameManager.Instance.SetCurrentLevelToNext();
        LoadLevelWithAni();
    }

    private void LoadPrevLevel()
    {
        GameManager.Instance.SetCurrentLevelToPrev();
        LoadLevelWithAni();
    }

    private void LoadLevelWithAni()
    {
        GameManager.Instance.TimeScaleNormal();

        GameObject oldBall = CandyUtils.FindGameObject(mCurrentLevelGo, "ball");
        oldBall.GetComponent<BallControl>().CancelTouch();
        // HandlePanel stays hidden during the slide and is enabled again in OnComplete.
        mHandlePanel.gameObject.SetActive(false);

        string realLevel = "";
        GameObject nextLevelGo = null;
      
      
		realLevel = GameManager.Instance.GetCurrentRealLevel();
		nextLevelGo = CandyUtils.InstantiatePrefab("Entities/Prefabs/Level/finish/" + realLevel, mGameLevelGo);
        // On sub-level 3 the timer UI and the low-time hint are hidden for the incoming level.
        if (GameManager.Instance.GetCurrentSubLevel() == 3)
        {
            mInLevelPanel.HideTime();
            mNoTimeHintGo.SetActive(false);
        }
        nextLevelGo.name = "nextLevel";

        // Built at NextLevelPos, so its local position is the offset that the slide below removes.
        nextLevelGo.transform.position = mNextLevelPosGo.transform.position;
        GameObject skillMap = CandyUtils.FindGameObject(nextLevelGo, "SkillMap");
        if (GameManager.Instance.IsCreateSkillBox())
        {
            if(skillMap)
            {
                skillMap.SetActive(true);
                nextLevelGo.GetComponent<LevelShadow>().SetSkillMapShadow();
            }
        }
        else
        {
            if(skillMap)
                skillMap.SetActive(false);
        }


        GameObject newBall = CandyUtils.FindGameObject(nextLevelGo, "ball");
        // Reparenting puts the old ball in the new level's space, so the jump targets the new
        // ball's local position and moves with that level as it slides.
        oldBall.transform.parent = newBall.transform.parent;
        // With physics off only the tween moves the ball: jump power 2, one jump, 1 second.
        oldBall.GetComponent<Rigidbody2D>().simulated = false;
        oldBall.transform.DOLocalJump(newBall.transform.localPosition, 2, 1, 1);
        oldBall.transform.localScale = 1 * Vector3.one;

        var ballSprite = CandyUtils.FindGameObject(oldBall, "ballSprite");
        oldBall.transform.localEulerAngles = new Vector3(0, 0, 180f);
        oldBall.GetComponent<BallControl>().JumpEvent?.Invoke();
        
        GameObject shadowGo = CandyUtils.FindGameObject(ballSprite, "Shadow");
        if (shadowGo)
        {
            shadowGo.SetActive(false);
        }
        // SkillType "ball" also zeroes ball3DLayer's rotation and plays the ball animation; any
        // other type plays the people animation.
        if (oldBall.GetComponent<BallControl>().SkillType == "ball")
        {
            CandyUtils.FindGameObject(ballSprite, "ball3DLayer").transform.eulerAngles = Vector3.zero;
            ballSprite.GetComponent<Animator>().Play("ballSprite@ChangeLevel_Ball");
        }
        else
        {

            ballSprite.GetComponent<Animator>().Play("ballSprite@ChangeLevel_People");
        }
        oldBall.GetComponentInChildren<TrailRenderer>().gameObject.SetActive(false);
        
        // The new level's own ball stays hidden until the old one has landed and been destroyed.
        newBall.SetActive(false);


        // Both tweens last 1 second; with the next level at (20,0,0), it ends at the origin and
        // the current level ends at (-20,0,0).
        mCurrentLevelGo.transform.DOLocalMove(-nextLevelGo.transform.localPosition, 1);
        nextLevelGo.transform.DOLocalMove(Vector3.zero, 1).OnComplete(() =>
        {
            Destroy(mCurrentLevelGo);
            Destroy(oldBall);
            mCurrentLevelGo = nextLevelGo;
            mCurrentLevelGo.name = "currentLevel";
            // Targets are recounted for the new level before its ball is shown and
            // OnLevelLoadFinish fires again.
            GameManager.Instance.SetLevelTargetNum(GetTargetNumbers(mCurrentLevelGo));
            newBall.transform.localEulerAngles = new Vector3(0, 0, 180f);
            newBall.SetActive(true);
            mInLevelPanel.SetLevelInfo();
            mInLevelPanel.ShowPauseUI();
            mHandlePanel.gameObject.SetActive(true);
            Debug.Log("current Real Level:" + realLevel);
            GameManager.Instance.OnLevelLoadFinish?.Invoke();
        });
        SampleSound2D.PlayEffect("LevelIn");
    }
   
   

    private void OnLevelFinish()
    {
        // Sub-level 3 closes a big level: its counter rises before the levelfinish event reports
        // it, and bigLevelFinish is sent only outside endless mode.
        var subLevel = GameManager.Instance.GetCurrentSubLevel();
        if (subLevel == 3)
        {
            GameManager.Instance.mBigLevelFinishBeforeDie++;

            if (GameManager.Instance.IsEndlessMode() == false)
            {
                GameApplication.Instance.UnityAnalyticsCustom("bigLevelFinish", new Dictionary<string, object>
            {
                {"level",GameManager.Instance.GetCurrentBigLevel()},
                
            });
            }
        }
        // time is whole real-time seconds since the sub-level started, so 12.6 s is reported as
        // 13.
        GameApplication.Instance.UnityAnalyticsCustom("levelfinish", new Dictionary<string, object>
        {
            {"count",GameManager.Instance.mBigLevelFinishBeforeDie},
            {"level",GameManager.Instance.GetCurrentShowLevel()},
            {"realLevel",GameManager.Instance.GetCurrentRealLevel()},
            {"reborn",GameManager.Instance.rebornCount},
            {"time",Mathf.RoundToInt( Time.realtimeSinceStartup-GameManager.Instance.mCurrentSubLevelRealStartTime)},
            {"sk",SkillManager.Instance.CurrentSkillToString()},
            {"sk_count",SkillManager.Instance.CurrentSkillCount()},
            {"coin",GameManager.Instance.currentLevelCollectCoin},
        });
        // Gameplay stops here (pause, normal time scale, ball physics off, touch cancelled), so
        // nothing moves during the panel or the transition.
        GameManager.Instance.PauseGame();
        GameManager.Instance.TimeScaleNormal();

        CandyUtils.FindGameObject(mCurrentLevelGo, "ball").GetComponent<Rigidbody2D>().simulated = false;
        mHandlePanel.CancelTouch();
        
        mHandlePanel.gameObject.SetActive(false);
        // Other sub-levels call LoadNextLevel after 0.2 s through Invoke, which finds the method
        // by its name string.
        if(subLevel == 3)
        {
            Singleton<GameAchievement>.Instance.SubmitTopScore();
            Singleton<GameAchievement>.Instance.CheckAchievement();
            PanelManager.Create<SuccessPanel>("UI/Prefabs/SuccessPanel", GameObject.Find("Canvas"), (panel) =>
            {
            }, PanelManager.CloseType.None, 0.9f, Ease.InOutSine, null, 0f);

            // The level index moves on here, but no level is built in this branch.
            GameManager.Instance.SetCurrentLevelToNext();
            GameManager.Instance.levelFinishCount++;


           GameManager.Instance.ShowFinishInterstitialAd();
        }
        else
            Invoke("LoadNextLevel",0.2f);
       
        
        
    }
    private void Update()
    {
        // F3 and F2 jump forward or back; both pass the "jumplevel" key to CanClick, so they share
        // one throttle.
        if (Input.GetKeyDown(KeyCode.F3))
        {
            if(CandyUtils.CanClick("jumplevel", 1.1f))
                LoadNextLevel();
        }
   
        else if (Input.GetKeyDown(KeyCode.F2))
        {
            if(CandyUtils.CanClick("jumplevel", 1.1f))
                LoadPrevLevel();
        }
       
        
        if (GameManager.Instance.IsPause() == false)
        {
            // Time counts down even on sub-level 3, but the return below then skips the fail
            // check, the hint, the timer text and the fail-text block.
            GameManager.Instance.mCurrentLeftTime -= Time.deltaTime;
            if (GameManager.Instance.GetCurrentSubLevel() == 3)
                return;
            // At or below 0 seconds LevelFail is called; at or below 3 seconds the hint shows, so
            // 2.9 s left shows it.
            if (GameManager.Instance.mCurrentLeftTime <= 0)
            {
                GameManager.Instance.LevelFail();
            }
            if (GameManager.Instance.mCurrentLeftTime <= 3)
            {
                mNoTimeHintGo.SetActive(true);
            }
            else
            {
                mNoTimeHintGo.SetActive(false);
            }
            mInLevelPanel.SetTimeText(GameManager.Instance.mCurrentLeftTime);
        }

        // Runs every frame while mIsLevelFail is set: TimeOut text when time ran out, otherwise
        // Die.
        if (GameManager.Instance.mIsLevelFail)
        {
            if (GameManager.Instance.mCurrentLeftTime <= 0)
            {
                mInLevelPanel.SetText(StringTemplate.Tem("TimeOut").text);
                mTimeTextRootAnimator.Play("TimeTextRoot@Die");
            }
            else
            {
                mInLevelPanel.SetText(StringTemplate.Tem("Die").text);
                mTimeTextRootAnimator.Play("TimeTextRoot@Die");
            }
            

        }
    }

    private void ShowTutorial()
    {
        // Tutorials show only in shown big level 1: sub-level 1 gets tutorial1 plus the tutorial
        // UI, and sub-level 2 gets tutorial2.
        if(GameManager.Instance.GetCurrentShowBigLevel() == 1)
        {
            var subLevel = GameManager.Instance.GetCurrentSubLevel();
            if (subLevel == 1)
            {
                CandyUtils.InstantiatePrefab("UI/Prefabs/tutorial1", GameObject.Find("Canvas"));
                mInLevelPanel.ShowTutorialUI();

                return;
            }
            else if (subLevel == 2)
            {
                CandyUtils.InstantiatePrefab("UI/Prefabs/tutorial2", GameObject.Find("Canvas"));
                return;
            }
        }
       
    }
}
