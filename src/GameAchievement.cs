/*
 * Reports level-milestone achievements and the top score to the platform's social service, and
 * starts sign-in on Start when leaderboards are supported. Each public call returns at once if
 * GameApplication says leaderboards are unsupported. On Android the generic key ("Reach20",
 * "endlessTopScore") is translated through a dictionary and passed to GameApplication. Elsewhere
 * it goes straight to Unity's Social API, which needs the earlier sign-in to have succeeded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameAchievement : Singleton<GameAchievement>
{
    /// <summary>
    /// Maps generic keys to Android IDs. It is filled in Awake, so it is ready for report calls
    /// made after this object wakes.
    /// </summary>
    private Dictionary<string, string> androidAchievementDict;

    void Awake() {
        androidAchievementDict =new Dictionary<string, string> {
            { "Reach10", "ACHIEVEMENT_ID_REACH10" },
            { "Reach20", "ACHIEVEMENT_ID_REACH20" },
            { "Reach30", "ACHIEVEMENT_ID_REACH30" },
            { "Reach40", "ACHIEVEMENT_ID_REACH40" },
            { "Reach50", "ACHIEVEMENT_ID_REACH50" },
            { "endlessTopScore", "LEADERBOARD_ID_TOP_SCORE" },
        };
    }

    void Start() {
        if (GameApplication.Instance.leaderboardSupported) {
            // Sign-in runs asynchronously and its result is only logged. Later reports check
            // Social.localUser.authenticated themselves.
            Social.localUser.Authenticate(success => {
                if (success) {
                    Debug.Log("Success to authenticate");
                }
                else {
                    Debug.Log("Failed to authenticate");
                }
            });
        }
    }

    public void CheckAchievement() {
        //检查是否需要提交成就
        if (GameApplication.Instance.leaderboardSupported == false)
            return;
        var level = GameManager.Instance.GetCurrentShowBigLevel();
        // Only every tenth level qualifies. Level 20 passes (20 % 10 == 0) and reports "Reach20"
        // if "IsSubmit20" is still 0; level 23 is skipped.
        if (level % 10 == 0 && PlayerPrefs.GetInt(("IsSubmit" + level), 0) == 0) {
            SubmitFinishAchievement(level);
        }
    }


    private void SubmitFinishAchievement(int stage) {
        if (GameApplication.Instance.leaderboardSupported == false)
            return;
        // The flag is checked again here. It is set to 1 only in the ReportProgress success
        // callback below.
        if (PlayerPrefs.GetInt(("IsSubmit" + stage), 0) == 1) return;
        string achievementID = "Reach" + stage;

        if (Application.platform == RuntimePlatform.Android) {
            // The out argument overwrites achievementID with the mapped Android ID, so "Reach30"
            // becomes "ACHIEVEMENT_ID_REACH30".
            androidAchievementDict.TryGetValue(achievementID,out achievementID);
            GameApplication.Instance.ReportAchievement(100,achievementID);
        }
        else {
            if (Social.localUser.authenticated) {
                Social.ReportProgress(achievementID, 100f, success => {
                    if (success) {
                        PlayerPrefs.SetInt(("IsSubmit" + stage), 1);
                        Debug.Log("*** 成就进度上传  Reach" + stage + " : success = " + success);
                    }
                    else {
                        Debug.Log("*** 成就进度上传  Reach" + stage + " : success = " + success);
                    }
                });
            }
            else {
                Debug.Log("Failed to authenticate : finishStage" + stage);
            }
        }
    }

    public void SubmitTopScore() {
        if (GameApplication.Instance.leaderboardSupported == false)
            return;
        // The score sent is the current displayed level.
        int score = GameManager.Instance.GetCurrentShowBigLevel();
        string achievementId = "endlessTopScore";
        
        if (Application.platform == RuntimePlatform.Android) {
            androidAchievementDict.TryGetValue(achievementId, out achievementId);
            GameApplication.Instance.ReportScoreToLeaderboard(score, achievementId );
        }
        else if (Social.localUser.authenticated) {
            // Off Android the leaderboard is addressed by the key itself, without the dictionary.
            Social.ReportScore(score, "endlessTopScore", success => {
                if (success)
                    Debug.Log("*** 最高分上传  topscore" + score);
                else
                    Debug.Log("*** 最高分上传失败  topscore" + score);
            });
        }
        else {
            Debug.Log("Failed to authenticate :score");
        }
    }
}
