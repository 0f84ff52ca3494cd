/*
 * Singleton that tracks level progress, the endless-mode level list, interstitial ad pacing, coins
 * and shop unlock states, keeping big levels, coins, skin and lock states in PlayerPrefs while sub
 * level and run flags live only in memory. Remote settings override the ad thresholds at Awake and
 * again after a two-second delay. A run goes SubLevelStart, then DestroyTarget until the target
 * count hits zero and fires OnLevelFinish, or LevelFail, which pauses and opens a fail panel.
 * SetCurrentLevelToNext then steps the sub level from 1 to 3 and rolls into the next big level.
 * Once CurrentBigLevel passes MAX_LEVEL, real level names come from a shuffled endless list
 * instead of LevelTemplate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
    #region  数值设置
    /// <summary>
    /// Lowest shown big level at which finish interstitials may appear; the default here matches
    /// the remote fallback.
    /// </summary>
    private int startlevel = 5;
    /// <summary>
    /// Minimum seconds between a previous interstitial and a finish interstitial.
    /// </summary>
    private int interstitial1_intervaltime = 300;
    /// <summary>
    /// Level finishes (levelFinishCount) required before a finish interstitial may show.
    /// </summary>
    private int interstitial1_levelCount = 1;
    /// <summary>
    /// Resume-ad window in seconds; a resume ad shows once this much time has passed since the last
    /// counted pause.
    /// </summary>
    private int interstitial2_intervaltime = 300;
    /// <summary>
    /// Resume-ad pause count; reaching it also allows a resume ad even inside the time window.
    /// </summary>
    private int interstitial2_intervalcount = 4;
    public bool isLevelTypeA = true;
    /// <summary>
    /// Progress toward a skill box; IsCreateSkillBox needs it at 5 or more and resets it to 0.
    /// </summary>
    private int currentSkillShowCount = 1;
    /// <summary>
    /// SubLevelStart calls since the app last resumed; reported on backgrounding and reset on
    /// resume.
    /// </summary>
    public int playcountBeforeEnterbackground;
    /// <summary>
    /// Realtime of the last resume, 0 at launch, so the first background event reports seconds
    /// since startup.
    /// </summary>
    private float playtimeBeforeEnterbackground;
    /// <summary>
    /// Stays 0 until the first LevelFail, which the background event reports as -1.
    /// </summary>
    private float mLastLevelFailTime;
    /// <summary>
    /// Realtime of the last interstitial; both finish and resume ads set it, so either one delays
    /// the next finish ad.
    /// </summary>
    private float FinishInterstitialAdIntervalTime;
    /// <summary>
    /// Compared with interstitial1_levelCount and reset to 0 when a finish ad shows.
    /// </summary>
    public int levelFinishCount;
    /// <summary>
    /// Realtime of the last counted trip to background, used as the start of the resume-ad window.
    /// </summary>
    private float gamePauseTime;
    private int gamePauseCount;
    #endregion
    #region 关卡系统
    /// <summary>
    /// Sub level within a big level, 1 to 3; it is not persisted, so each launch starts at sub
    /// level 1.
    /// </summary>
    private int subLevel = 1;
    private bool isEndlessMode;
    /// <summary>
    /// A stored CurrentBigLevel above this value puts the game in endless mode.
    /// </summary>
    public const int MAX_LEVEL = 33;
    /// <summary>
    /// Built by ResetEndlessLevel as 31 groups of 3 real level names; GetEndlessRealLevel indexes
    /// it.
    /// </summary>
    public List<string> mEndlessLevelList = new List<string>();
    /// <summary>
    /// Fails in the current big level; LevelFail increments it and ResetBigLevelStatus clears it.
    /// </summary>
    public int mBigLevelDieTime;
    public int mBigLevelFinishBeforeDie;
    /// <summary>
    /// Current endless group, 1 to 31; reaching 32 rebuilds the list and restarts at 1.
    /// </summary>
    private int endlessBigLevel = 1;

    /// <summary>
    /// Seconds granted per big level; BigLevelStart copies it into mCurrentLeftTime, and
    /// CheckDieType reads both.
    /// </summary>
    public float mBigLevelTotalTime = 15;
    public float mCurrentLeftTime = 15;

    #endregion


    #region 游戏关卡控制

    public ED_Void OnLevelLoadFinish;
    public ED_Void OnLevelStart;
    public ED_Void OnLevelFinish;
    public ED_Void OnLevelFail;
    public ED_Void OnLevelReborn;
    public ED_Void OnBallCannonStart;
    public ED_Void OnBallCannonEnd;
    public ED_1Param<int> OnDeliverTrans;
    /// <summary>
    /// Target counter that drives level finish; mLeftTargetNumNoAni is a second counter whose zero
    /// state blocks LevelFail.
    /// </summary>
    private int mLeftTargetNum;
    public int mLeftTargetNumNoAni;
    public float mCurrentSubLevelRealStartTime;
    public bool mIsLevelStart;
    public bool mIsLevelFail;
    public bool mIsLevelFinish;
    /// <summary>
    /// Static copy of mIsLevelFail, set and cleared at the same points.
    /// </summary>
    public static bool mIsFail;
    public bool mIsCannonBall;
    public int rebornCount;
    public int currentLevelCollectCoin;
    #endregion

    #region 游戏暂停

    bool mIsPause;

    #endregion

    #region 道具相关
    /// <summary>
    /// Stored as an int under "LockState" plus the item key and cast back, so the order of members
    /// fixes the stored values.
    /// </summary>
    public enum LockType
    {
        Unlock,
        IapLock,
        CoinLock,
        CoinAndIapLock,
        LevelGift,
        LaunchGift,
        Spin,
        GetFree
    }

    #endregion

    #region 事件
    public ED_Void OnCoinChange;
    public ED_Void OnCoinHide;

    public ED_Void OnBallSkinChange;
    #endregion
    #region 初始化

    void Awake()
    {
        // Builds the endless list up front so GetCurrentRealLevel has entries if the saved
        // progress is already in endless mode.
        ResetEndlessLevel();
        InitRemoteSetting();
        // Second fetch two seconds later, whose values are applied whether or not Updated fires.
        StartCoroutine(WaitToInitRemoteSetting());
        // Counts today's launch and possibly a new play day.
        SetDay();
    }

    public void Init()
    {
        
    }

    private void InitRemoteSetting(){
        // Subscribing before ForceUpdate lets the handler apply the fetched values as soon as they
        // arrive.
        RemoteSettings.Updated += OnRemoteSettingsUpadated;
        RemoteSettings.ForceUpdate();
    }


    private void OnRemoteSettingsUpadated(){

        
        
        // Each fallback equals the field initializer, so a missing key leaves behavior unchanged.
        startlevel = RemoteSettings.GetInt("interstitial1_startlevel",5);
        interstitial1_intervaltime = RemoteSettings.GetInt("interstitial1_intervaltime",300);
        interstitial1_levelCount = RemoteSettings.GetInt("interstitial1_levelCount",1);

        interstitial2_intervaltime = RemoteSettings.GetInt("interstitial2_intervaltime",300);
        interstitial2_intervalcount = RemoteSettings.GetInt("interstitial2_intervalcount",4);
        isLevelTypeA = RemoteSettings.GetBool("isUseLevelTypeA",true);

    }

    IEnumerator WaitToInitRemoteSetting(){
        yield return new WaitForSeconds(2);
        RemoteSettings.ForceUpdate();
        yield return null;
        OnRemoteSettingsUpadated();
    }
        
    #endregion
    #region 进入后台、返回游戏

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Seconds since the last resume, rounded; at launch playtimeBeforeEnterbackground is
            // 0, so this is time since startup.
            int playTimeBeforePause = Mathf.RoundToInt((Time.realtimeSinceStartup - playtimeBeforeEnterbackground));
            int timeFromFailToPause = Mathf.RoundToInt((Time.realtimeSinceStartup - mLastLevelFailTime));
            // The field is only set by LevelFail, so 0 means no fail has happened this session.
            if (mLastLevelFailTime == 0)
                timeFromFailToPause = -1;
            GameApplication.Instance.UnityAnalyticsCustom("background", new Dictionary<string, object>()
            {
                {"realLevel",GetCurrentRealLevel()},
                {"time",playTimeBeforePause},
                {"playcount",playcountBeforeEnterbackground},
                {"day",PlayerPrefs.GetInt("TotalPlayDay")},
                {"level",GetCurrentShowLevel()},
                {"sk", SkillManager.Instance.CurrentSkillToString()},
                {"sk_count", SkillManager.Instance.CurrentSkillCount()},
                {"failToBack",timeFromFailToPause}
            });
            // Counts trips to background for the resume-ad threshold; ShowResumeInterstitialAd
            // undoes it for very short trips.
            gamePauseCount++;
            gamePauseTime = Time.realtimeSinceStartup;
        }
        else
        {
            // Decides on a resume ad first, then starts a fresh segment for the next background
            // report.
            ShowResumeInterstitialAd();
            playcountBeforeEnterbackground = 0;
            playtimeBeforeEnterbackground = Time.realtimeSinceStartup;
        }
    }
        
    #endregion

    #region 广告

    public void ShowFinishInterstitialAd(){
        // Example: with startlevel 5, shown big level 4 returns here; big level 6 goes on to the
        // timing checks.
        if(startlevel > GetCurrentShowBigLevel()){return;}
        // Both gates must pass: e.g. with interval 300, an ad 200 seconds ago blocks, as does
        // levelFinishCount 0 against a required 1.
        if(Time.realtimeSinceStartup - FinishInterstitialAdIntervalTime < interstitial1_intervaltime || levelFinishCount < interstitial1_levelCount){return;}
        levelFinishCount = 0;
        FinishInterstitialAdIntervalTime = Time.realtimeSinceStartup;


        GameApplication.Instance.ShowInterstitialAd();   
        GameApplication.Instance.UnityAnalyticsCustom("interstitial",new Dictionary<string, object>(){
            {"level",GetCurrentShowLevel()},
            {"realLevel",GetCurrentRealLevel()},
            {"type","finish"},
            {"action","start"},
        });
    }

     public void ShowResumeInterstitialAd()
    {
        // A background trip shorter than 2 seconds is not counted, undoing the increment from
        // OnApplicationPause.
        if(Time.realtimeSinceStartup - gamePauseTime < 2){
            gamePauseCount--;
        }
        
        // Returns only while both limits are unmet; e.g. with 300 and 4, a 400-second absence
        // shows an ad on the first pause, and the fourth counted pause shows one even after 10
        // seconds.
        if(Time.realtimeSinceStartup - gamePauseTime < interstitial2_intervaltime && gamePauseCount < interstitial2_intervalcount){
            return;
        }
        else{
            // Starts a new window and count after deciding to show.
            gamePauseTime = Time.realtimeSinceStartup;
            gamePauseCount = 0;
        }
        // Also restarts the finish-ad timer so a finish ad cannot follow right after this one.
        FinishInterstitialAdIntervalTime = Time.realtimeSinceStartup;
        GameApplication.Instance.ShowInterstitialAd();
        GameApplication.Instance.UnityAnalyticsCustom("interstitial",new Dictionary<string, object>(){
            {"level",GetCurrentShowLevel()},
            {"realLevel",GetCurrentRealLevel()},
            {"type","background"},
            {"action","start"},
        });
    }
    #endregion

    #region 游戏状态
    private void SetDay()
    {
        // The date string is used directly as a PlayerPrefs key holding that day's launch count.
        string date = DateUtils.GetDateToday();
        int launchCountToday = PlayerPrefs.GetInt(date, 0);
        // Only the first launch on a new date raises TotalPlayDay.
        if (launchCountToday == 0)
        {
            int totalDay = PlayerPrefs.GetInt("TotalPlayDay", 0);
            totalDay++;
            PlayerPrefs.SetInt("TotalPlayDay", totalDay);
        }
        launchCountToday++;
        PlayerPrefs.SetInt(date, launchCountToday);
    }

    public int GetCurrentShowBigLevel()
    {
        // Shown big level, which keeps rising in endless mode while CurrentBigLevel does not.
        return PlayerPrefs.GetInt("CurrentShowBigLevel",1);
    }

    public string GetCurrentShowLevel()
    {
        // Formats as big-sub, e.g. "7-2".
        return $"{GetCurrentShowBigLevel()}-{subLevel}";
    }

    /// <summary>
    /// 这个是当前的正式关卡
    /// </summary>
    /// <returns></returns>
    public int GetCurrentBigLevel()
    {
        return PlayerPrefs.GetInt("CurrentBigLevel", 1);
    }

    public int GetCurrentSubLevel()
    {
        return subLevel;
    }

    string GetRealLevel(int bigLevel, int subLevel)
    {
        // LevelTemplate is keyed as "big:sub", e.g. "12:3".
        return LevelTemplate.Tem($"{bigLevel}:{subLevel}").realLevel;
    }

    public string GetCurrentRealLevel()
    {
        if (IsEndlessMode())
        {
            // Endless levels come from the shuffled list, not from LevelTemplate.
            return GetEndlessRealLevel();
        }

        return GetRealLevel(GetCurrentBigLevel(), GetCurrentSubLevel());
    }

    public void SetCurrentLevelToNext()
    {
        // Every sub-level advance counts toward the next skill box.
        currentSkillShowCount++;

        bool isBigLevelFinish = false;

        if (subLevel == 3)
        {
            // This class raises CurrentBigLevel only outside endless mode, so it stops at
            // MAX_LEVEL + 1 and endless mode persists.
            if (!IsEndlessMode())
                PlayerPrefs.SetInt("CurrentBigLevel", GetCurrentBigLevel() + 1);
            else {
                endlessBigLevel++;
                // At 32 all 31 groups are used: index (32 - 1) * 3 = 93 would be past the 93
                // entries, so the list is rebuilt, which also resets endlessBigLevel to 1.
                if (endlessBigLevel > 31) {
                    ResetEndlessLevel();
                }
            }
            PlayerPrefs.SetInt("CurrentShowBigLevel", GetCurrentShowBigLevel() + 1);
            subLevel = 1;
            isBigLevelFinish = true;
        }
        else
        {
            subLevel++;
        }
        
        // Clears the run flags so the next SubLevelStart passes its !mIsLevelStart guard.
        mIsLevelStart = false;
        mIsLevelFail = false;
        mIsFail = false;
        mIsLevelFinish = false;
        mIsCannonBall = false;
        if(isBigLevelFinish == true){
            ResetBigLevelStatus();
        }
    }

    /// <summary>
    /// Skips the rest of the current big level and moves to the next one's first sub level.
    /// </summary>
    public void SetCurrentLevelToNextBigLevel(){
        if (!IsEndlessMode())
            PlayerPrefs.SetInt("CurrentBigLevel", GetCurrentBigLevel() + 1);
        else
        {
            endlessBigLevel++;
            if (endlessBigLevel > 31)
            {
                ResetEndlessLevel();
            }
        }
        // Adds what the skipped sub levels would have added: from sub level 2 it adds 2, matching
        // two calls to SetCurrentLevelToNext.
        currentSkillShowCount += (4 - subLevel);
        PlayerPrefs.SetInt("CurrentShowBigLevel", GetCurrentShowBigLevel() + 1);
        subLevel = 1;
        mIsLevelStart = false;
        mIsLevelFail = false;
        mIsFail = false;
        mIsLevelFinish = false;
        mIsCannonBall = false;
        ResetBigLevelStatus();
    }

    public void SetCurrentLevelToPrev()
    {
        // At sub level 1 of big level 1 nothing changes.
        if (GetCurrentSubLevel() == 1)
        {
            if (GetCurrentBigLevel() > 1)
            {
                // In endless mode only the shown big level steps back; endlessBigLevel is left as
                // it is.
                if (!IsEndlessMode())
                    PlayerPrefs.SetInt("CurrentBigLevel", GetCurrentBigLevel() - 1);
                PlayerPrefs.SetInt("CurrentShowBigLevel", GetCurrentShowBigLevel() - 1);
                subLevel = 3;
                return;
            }
        }
        else
        {
            subLevel--;
        }
    }

    public void ResetCurrentLevel()
    {
        // Restarts the big level from sub level 1 and clears the run flags, leaving
        // mBigLevelDieTime unchanged.
        mBigLevelFinishBeforeDie = 0;
        subLevel = 1;
        mIsLevelStart = false;
        mIsLevelFail = false;
        mIsFail = false;
        mIsLevelFinish = false;

        SkillManager.Instance.ResetSkill();
        // 6 already meets the 5 that IsCreateSkillBox needs, so the box appears on the next sub
        // level 2.
        if(GameManager.Instance.GetCurrentShowBigLevel() > 5){
            //第六关开始强制出现技能合成盒子
            currentSkillShowCount = 6;
        }
        
    }

    public void ResetBigLevelStatus(){
        mBigLevelDieTime = 0;
    }

    #endregion

    #region 无限模式
    public bool IsEndlessMode()
    {
        // Example: CurrentBigLevel 34 returns true, 33 returns false.
        if (GetCurrentBigLevel() > MAX_LEVEL)
        {
            return true;
        }
        return false;
    }

    public void ResetEndlessLevel()
    {

        // Real levels are sorted into buckets: names containing "chestlevel" first, then Difficult
        // 1, 2 or 3; any other difficulty is ignored.
        List<string> chestlevel = new List<string>();
        List<string> easyLevel = new List<string>();
        List<string> normalLevel = new List<string>();
        List<string> hardLevel = new List<string>();

        var realLevelTemplates = RealLevelTemplate.Dic();
        int allLevelCount = 31;
        foreach (var realLevelTemplate in realLevelTemplates)
        {
            var realLevel = realLevelTemplate.Key;
            var difficult = realLevelTemplate.Value.Difficult;

            if (realLevel.Contains("chestlevel"))
            {
                chestlevel.Add(realLevel);
                continue;
            }
            if (difficult == 1)
            {
                easyLevel.Add(realLevel);
                continue;
            }
            if (difficult == 2)
            {
                normalLevel.Add(realLevel);
                continue;
            }
            if (difficult == 3)
            {
                hardLevel.Add(realLevel);
                continue;
            }

        }
        // Unshuffled copies serve as fallback pools once a shuffled bucket runs out.
        var allchestlevel = new List<string>(chestlevel);
        var alleasyLevel = new List<string>(easyLevel);
        var allnormalLevel = new List<string>(normalLevel);
        var allhardLevel = new List<string>(hardLevel);

        CandyUtils.Reshuffle(chestlevel);
        CandyUtils.Reshuffle(easyLevel);
        CandyUtils.Reshuffle(normalLevel);
        CandyUtils.Reshuffle(hardLevel);
        // Restarts endless progress at group 1, sub level 1.
        mEndlessLevelList.Clear();
        endlessBigLevel = 1;
        subLevel = 1;
        // 31 groups of 3 give 93 entries; group 0 and every third one after it are easy, normal,
        // chest, and the rest are normal, hard, chest.
        for (int i = 0; i < allLevelCount; i++)
        {
            if (i % 3 == 0)
            {
                //默认
                AddEndLessLevel(easyLevel, alleasyLevel);
                AddEndLessLevel(normalLevel, allnormalLevel);
                AddEndLessLevel(chestlevel, allchestlevel);
            }
            else if (i % 3 == 1)
            {
                AddEndLessLevel(normalLevel, allnormalLevel);
                AddEndLessLevel(hardLevel,allhardLevel);
                AddEndLessLevel(chestlevel, allchestlevel);
            }
            else
            {
                AddEndLessLevel(normalLevel, allnormalLevel);
                AddEndLessLevel(hardLevel, allhardLevel);
                AddEndLessLevel(chestlevel, allchestlevel);
            }
        }
    }

    private void AddEndLessLevel(List<string> randomLevelList,List<string> alllevelList)
    {
        // Taking from the front of the shuffled bucket avoids repeats until the bucket is empty;
        // after that, picks come at random from the full pool.
        if (randomLevelList.Count > 0)
        {
            mEndlessLevelList.Add(randomLevelList[0]);
            randomLevelList.RemoveAt(0);
            return;
        }
        mEndlessLevelList.Add(CandyUtils.RandomList(alllevelList));
    }

    string GetEndlessRealLevel()
    {
        // Example: endlessBigLevel 2, subLevel 3 gives (2 - 1) * 3 + 3 - 1 = 5.
        int i = (endlessBigLevel - 1) * 3 + subLevel - 1;
        return mEndlessLevelList[i];
    }
    #endregion

    #region 技能相关

    public bool IsCreateSkillBox()
    {
        // Skill boxes only appear from shown big level 3 on, and only on sub level 2.
        if (GetCurrentShowBigLevel() >= 3)
        {
            if (currentSkillShowCount >= 5 && (GetCurrentSubLevel() == 2))
            {
                // Calling this consumes the box, so call it once per decision.
                currentSkillShowCount = 0;
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

    }

    #endregion

    #region 游戏状态控制
    public void SetLevelTargetNum(int num)
    {
        // Both counters start equal; DestroyTarget and DestroyTargetNoAni count them down
        // separately.
        mLeftTargetNum = num;
        mLeftTargetNumNoAni = num;
    }

    public void DestroyTarget()
    {
        // Clamped at 0 so extra calls cannot go negative and CheckLevelFinish's == 0 test still
        // holds.
        mLeftTargetNum--;
        if (mLeftTargetNum <= 0)
        {
            mLeftTargetNum = 0;
        }
        // Fires OnLevelFinish at most once per run and never after a fail.
        if (CheckLevelFinish() && mIsLevelFail == false && mIsLevelFinish == false)
        {
            mIsLevelStart = false;
            mIsLevelFinish = true;
            Debug.Log("level finish");
            OnLevelFinish?.Invoke();
        }
    }

    public void DestroyTargetNoAni()
    {
        // Fires no event; its zero state makes LevelFail return without effect.
        mLeftTargetNumNoAni--;
        if (mLeftTargetNumNoAni <= 0)
        {
            mLeftTargetNumNoAni = 0;
        }
    }

    public bool CheckLevelFinish()
    {
        if (mLeftTargetNum == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CheckLevelStartFinish()
    {
        if (mLeftTargetNumNoAni == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region 游戏暂停

    public void PauseGame()
    {
        mIsPause = true;
    }

    public void ResumeGame()
    {
        mIsPause = false;
    }

    public bool IsPause()
    {
        return mIsPause;
    }
    #endregion

    #region 游戏状态设置
    //大关通用--------------
    public void BigLevelStart(){
        mCurrentLeftTime = mBigLevelTotalTime;
    }
    //小关通用--------------
    public void SubLevelStart()
    {
        // Guard so repeat calls during a running sub level fire no second start event or
        // analytics.
        if (!mIsLevelStart)
        {
            currentLevelCollectCoin = 0;
            mIsLevelStart = true;
            mCurrentSubLevelRealStartTime = Time.realtimeSinceStartup;
            mIsLevelFail = false;
            mIsFail = false;
            mIsLevelFinish = false;
            mIsCannonBall = false;
            ResumeGame();
            OnLevelStart?.Invoke();
            playcountBeforeEnterbackground++;
            rebornCount = 0;
            GameApplication.Instance.UnityAnalyticsCustom("levelstart",new Dictionary<string, object>(){
            {"level",GetCurrentShowLevel()},
            {"realLevel",GetCurrentRealLevel()}
            });
            // The big-level start event is sent only at sub level 1 outside endless mode.
            if(GetCurrentSubLevel() == 1 && !IsEndlessMode()){
                GameApplication.Instance.UnityAnalyticsCustom("bigLevelStart",new Dictionary<string, object>(){
                {"level",GetCurrentBigLevel()},
            });
            }
        }
    }
    public void LevelFail()
    {
        // A fail is ignored after finishing or once every target has been counted down on the
        // NoAni counter.
        if (mIsLevelFinish || CheckLevelStartFinish())
        {
            return;
        }
        mBigLevelDieTime ++;
        // Listeners run before mIsLevelFail is set, so they still see it as false.
        OnLevelFail?.Invoke();
        mIsLevelStart = false;
        PauseGame();
        // Opens one of three fail panels under the object named "Canvas".
        CheckDieType();
        mIsLevelFail = true;
        mIsFail = true;
        mLastLevelFailTime = Time.realtimeSinceStartup;
    }

    public void LevelReborn()
    {
        // Reborn resumes and clears the fail flags but leaves mIsLevelStart false.
        rebornCount ++;
        OnLevelReborn?.Invoke();
        ResumeGame();
        mIsLevelFail = false;
        mIsFail = false;
    }

    public void CheckDieType()
    {
        // Fail2Panel needs a total time of 3 or less, sub level 1 and no skills; otherwise a
        // timed-out run (e.g. 0 of 15 seconds left) gets the add-time panel, and anything else
        // gets the reborn panel.
        if (mBigLevelTotalTime <= 3 && GetCurrentSubLevel() == 1 && SkillManager.Instance.IsEmpty())
        {
            PanelManager.Create<FailPanel>("UI/Prefabs/Fail2Panel", GameObject.Find("Canvas"));
        }
        else if (mCurrentLeftTime <= 0)
        {
            PanelManager.Create<FailPanel>("UI/Prefabs/Fail_Addtime_Panel", GameObject.Find("Canvas"));
        }
        else
        {
            PanelManager.Create<FailPanel>("UI/Prefabs/Fail_Reborn_Panel", GameObject.Find("Canvas"));
        }
    }

    public void SetBallCannonStatus(bool isBallCannon)
    {
        // Fires OnBallCannonStart or OnBallCannonEnd on every call, even if the state did not
        // change.
        mIsCannonBall = isBallCannon;
        if (mIsCannonBall)
        {
            OnBallCannonStart?.Invoke();
        }
        else
        {
            OnBallCannonEnd?.Invoke();
        }
    }

    /// <summary>
    /// 复原速度
    /// </summary>
    public void TimeScaleNormal()
    {
        Time.timeScale = 1;
        // Scaling the fixed step with timeScale keeps physics steps per real second constant; e.g.
        // scale 0.5 gives 0.01.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    /// <summary>
    /// 改变速度
    /// </summary>
    public void TimeScale(float scale)
    {
        Time.timeScale = 1 * scale;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }
    #endregion

    #region 金币
    public string mLastHitBoxTag = "";

    /// <summary>
    /// 获取玩家当前金币
    /// </summary>
    /// <returns></returns>
    public int GetCurrentCoin()
    {
        int coinNum = PlayerPrefs.GetInt("Coin", 0);
        return coinNum;
    }

    /// <summary>
    /// 增加金币
    /// </summary>
    /// <param name="addCoinNum"></param>
    public void AddCoin(int addCoinNum,bool haveAni = true)
    {
        // Saves the new total straight away.
        int currentCoin = GetCurrentCoin() + addCoinNum;
        PlayerPrefs.SetInt("Coin", currentCoin);
        // The non-short-circuit & gives the same result here: the event fires only for a nonzero
        // amount with animation requested.
        if (addCoinNum != 0&haveAni)
        {
            OnCoinChange?.Invoke();
        }
    }

    /// <summary>
    /// 使用金币
    /// </summary>
    /// <param name="useCoinNum"></param>
    /// <returns></returns>
    public bool UseCoin(int useCoinNum)
    {
        int currentCoin = GetCurrentCoin();
        // Example: 50 coins and a cost of 80 returns false and changes nothing.
        if (useCoinNum > currentCoin)
        {
            return false;
        }
        currentCoin -= useCoinNum;
        PlayerPrefs.SetInt("Coin", currentCoin);
        
        // Spending 0 succeeds silently without the change event.
        if(useCoinNum != 0)
        {
            OnCoinChange?.Invoke();
        }
        return true;
    }
    #endregion

    #region 商店相关
    /// <summary>
    /// 检测是不是有钱购买
    /// </summary>
    /// <returns></returns>
    public bool CheckCanBuyItemByIcon()
    {
        // True if any item that is still locked and sold for coins costs no more than the current
        // coins.
        int currentCoin = GetCurrentCoin();
        var tems = ItemTemplate.Lis();
        foreach (var tem in tems)
        {
            if (GetItemLockState(tem.key) != LockType.Unlock)
            {
                // The template's lock type says whether coins can buy the item; the stored state
                // only says whether it is already unlocked.
                LockType lockType = (LockType)tem.LockType;
                if (lockType == LockType.CoinLock || lockType == LockType.CoinAndIapLock)
                {
                    if (currentCoin >= tem.coin)
                    {
                        return true;
                    }
                }
            }
        }
        return false;

    }

    /// <summary>
    /// 获取当前皮肤编号
    /// </summary>
    /// <returns></returns>
    public int GetCurrentBallNo()
    {
        // Skin 1 is the default when none has been chosen.
        int ballNo = PlayerPrefs.GetInt("BallSkinNo", 1);
        return ballNo;
    }

    /// <summary>
    /// 设置当前皮肤编号
    /// </summary>
    /// <param name="ballNo"></param>
    public void SetCurrentBallNo(int ballNo)
    {
        PlayerPrefs.SetInt("BallSkinNo", ballNo);
        GameApplication.Instance.UnityAnalyticsCustom("chooseball",new Dictionary<string, object>(){
            {"ballNo",ballNo}
        });
    }

    /// <summary>
    /// 获取物品的解锁状态
    /// </summary>
    /// <param name="itemKey"></param>
    /// <returns></returns>
    public LockType GetItemLockState(string itemKey)
    {
        // Items never stored default to CoinAndIapLock.
        int lockTypeInt = PlayerPrefs.GetInt(string.Format("LockState{0}",itemKey), (int)LockType.CoinAndIapLock);
        return (LockType)lockTypeInt;
    }


    /// <summary>
    /// 解锁物品
    /// </summary>
    /// <param name="itemKey"></param>
    public void UnlockItem(string itemKey)
    {
        // Unlocking an already unlocked item returns early, so no duplicate analytics event is
        // sent.
        if (GetItemLockState(itemKey) == LockType.Unlock)
        {
            return;
        }
        PlayerPrefs.SetInt(string.Format("LockState{0}",itemKey), (int)LockType.Unlock);
        GameApplication.Instance.UnityAnalyticsCustom("unlockItem",new Dictionary<string, object>(){
            {"key",itemKey},
            {"locktype",ItemTemplate.Tem(itemKey).LockType}
        });
    }
    #endregion
}
