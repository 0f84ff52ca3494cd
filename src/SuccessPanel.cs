/*
 * Runs the level-complete panel. On awake it fills in the level numbers and the three sub-level
 * markers, wires the Continue and X2 buttons and shows a reward of 50. On start it swaps the
 * Canvas coin layer for the panel's own copy, which CoinFly uses as the coins' destination.
 * Continue reloads the active scene through LoadingScene. X2 offers a rewarded ad; if the ad is
 * finished, 50 more coins are credited and flown into the coin layer, and each outcome is reported
 * to analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Sprites;

public class SuccessPanel : EffectWidget
{
    private Text mNumText;
    /// <summary>
    /// This is the panel's own coin layer. It is assigned in SuperOnStart and read by CoinFly, so
    /// the doubled reward relies on start having run.
    /// </summary>
    private GameObject mCoinUiGo;
    /// <summary>
    /// This is the X2 button. It is hidden once the doubled reward is paid, and flying coins start
    /// from its position.
    /// </summary>
    private GameObject mDoubleCoinGo;
    protected override void SuperOnAwake()
    {
        SetLevelInfo();
        CandyUtils.AutoSetLabel(gameObject);
        // 继续按钮
        GameObject continueButtonGo = CandyUtils.FindGameObject(gameObject, "Continue");
        continueButtonGo.GetComponent<Button>().onClick.AddListener(OnContinueClick);
        continueButtonGo.AddComponent<CustomButton>();
        // 双倍金币按钮
        mDoubleCoinGo = CandyUtils.FindGameObject(gameObject, "X2");
        mDoubleCoinGo.GetComponent<Button>().onClick.AddListener(OnDoubleCoinClick);
        mDoubleCoinGo.AddComponent<CustomButton>();
        // 赢得钱数量
        mNumText = CandyUtils.FindGameObject(gameObject, "num").GetComponent<Text>();
        // This is the base reward shown before doubling; OnDoubleCoinClick replaces it with 100.
        mNumText.text = "50";
        // 通关音效
        SampleSound2D.PlayEffect("UIIn");
  }

    protected override void SuperOnStart()
    {
        // The Canvas-wide coin layer is switched off so only the panel's copy is visible while it
        // is open.
        CandyUtils.FindGameObject("Canvas", "CoinLayer").SetActive(false);
        mCoinUiGo = CandyUtils.FindGameObject(gameObject, "CoinLayer");
        mCoinUiGo.GetComponent<CoinLayerUI>().DirectShow();
    }

    public void SetLevelInfo()
    {
        GameObject levelLayer = CandyUtils.FindGameObject(gameObject,"LevelLayer");
        Text nowLevelLabel = CandyUtils.FindComponent<Text>(CandyUtils.FindGameObject(levelLayer,"NowLevel"),"num");
        Text nextLevelLabel = CandyUtils.FindComponent<Text>(CandyUtils.FindGameObject(levelLayer,"NextLevel"),"num");
        int nowLevel = Singleton<GameManager>.Instance.GetCurrentShowBigLevel();
        int nextLevel = nowLevel + 1;
        nowLevelLabel.text = nowLevel.ToString();
        nextLevelLabel.text =nextLevel.ToString();

        int currentSubLevel = Singleton<GameManager>.Instance.GetCurrentSubLevel();
        // Marks sub-level slots 1 to 3. Slots before the current one show fill, the current one
        // shows now, and later ones show neither. With currentSubLevel 2, slot 1 is filled, slot 2
        // is now and slot 3 is blank; 0 leaves all three blank and 4 fills all three.
        for (int i = 1; i <= 3; i++)
        {
            GameObject childGo = CandyUtils.FindGameObject(levelLayer, i.ToString());
            GameObject nowGo = CandyUtils.FindGameObject(childGo, "now");
            GameObject fillGo= CandyUtils.FindGameObject(childGo, "fill");
            if (i == currentSubLevel)
            {
                nowGo.SetActive(true);
                fillGo.SetActive(false);
            }
            else if (i < currentSubLevel)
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

    private void OnContinueClick()
    {
        // When CanClick rejects this key, the click does nothing.
        if (!CandyUtils.CanClick("Continue", 0.5f))
        {
            return;
        }

        LoadingScene.GotoScene(SceneManager.GetActiveScene().name, "LoadingScene");
	    SampleSound2D.PlayEffect("UIOut");
    }

    private void OnDoubleCoinClick()
    {
        if (!CandyUtils.CanClick("doubleCoin", 0.5f))
        {
            return;
        }

        // Each outcome sends one rewardedVideo event: finished (ok), closed early (fail, cancel)
        // or no ad ready (fail, notready). The level value joins the big and sub level, so 3 and 2
        // give "3-2".
        if (GameApplication.Instance.IsIncentivizedAdAvailable())
        {
            GameApplication.Instance.ShowIncentivizedAd((isFinish) =>
            {
                if (isFinish)
                {
                    GameApplication.Instance.UnityAnalyticsCustom("rewardedVideo",
                        new Dictionary<string, object>()
                        {
                            {"level", Singleton<GameManager>.Instance.GetCurrentBigLevel()+"-"+Singleton<GameManager>.Instance.GetCurrentSubLevel()},
                        {"realLevel", Singleton<GameManager>.Instance.GetCurrentRealLevel()},
                        {"type","double"},
                        {"action","ok"},
                        });
                    // Grants the extra 50 on top of the base reward, hides X2 so it can't be
                    // claimed twice, and shows the total of 100.
                    CoinFly(50);
                    mDoubleCoinGo.SetActive(false);
                    mNumText.text = "100";
                    SampleSound2D.PlayEffect("Success");
                }
                else
                {
                    GameApplication.Instance.UnityAnalyticsCustom("rewardedVideo",
                        new Dictionary<string, object>()
                        {
                            {"level", Singleton<GameManager>.Instance.GetCurrentBigLevel()+"-"+Singleton<GameManager>.Instance.GetCurrentSubLevel()},
                            {"realLevel", Singleton<GameManager>.Instance.GetCurrentRealLevel()},
                            {"type","double"},
                            {"action","fail"},
                            {"reason","cancel"},
                        });
                }
            });
        }
        else
        {
            GameApplication.Instance.UnityAnalyticsCustom("rewardedVideo",
                new Dictionary<string, object>()
                {
                    {"level", Singleton<GameManager>.Instance.GetCurrentBigLevel()+"-"+Singleton<GameManager>.Instance.GetCurrentSubLevel()},
                        {"realLevel", Singleton<GameManager>.Instance.GetCurrentRealLevel()},
                        {"type","double"},
                        {"action","fail"},
                        {"reason","notready"},
                });
            PanelManager.Create <FlyTipPanel>("UI/Prefabs/FlyTextUI", GameObject.Find("Canvas"), (panel) =>
            {
                panel.SetText(StringTemplate.Tem("tips:noad").text);
            });
        }
    }

    private void CoinFly( int coinNum)
    {
        // Credits the whole amount at once. The flying coins below only animate the coin layer,
        // adding one unit each as they land.
        Singleton<GameManager>.Instance.AddCoin(coinNum, false);
        CoinLayerUI coinScript = mCoinUiGo.GetComponent<CoinLayerUI>();
        Vector3 targetPos = CandyUtils.FindGameObject(mCoinUiGo,"targetPos").transform.position;
        Vector3 srcPos = mDoubleCoinGo.transform.position;
        GameObject game = GameObject.Find("Game");
        // Each pooled coin starts at the X2 button and waits a random 0.1 to 1 s. It then jumps
        // for 0.5 s to a point within 5 units sideways and 1 unit vertically, and jumps 0.5 s more
        // to targetPos. So a coin lands about 1.1 to 2 s after the reward.
        for (int i = 0; i < coinNum; i++)
        {
            GameObject coinGo = Singleton<PoolManager>.Instance.CreatePool("Entities/Prefabs/object/coinGot", game);
            coinGo.transform.position = srcPos;
            Sequence action = DOTween.Sequence();
            float randomTime = Random.Range(0.1f, 1f);
            action.AppendInterval(randomTime);
            Vector3 randomPos = new Vector3(coinGo.transform.position.x + Random.Range(-5f, 5f),
                coinGo.transform.position.y - Random.Range(-1f, 1f), 0);

            action.Append(coinGo.transform.DOJump(randomPos, 3, 1, 0.5f));
            // At 0.4 s into the first jump, just before the coin heads for the coin layer, its
            // sorting order is raised to 99 so it draws in front of lower-ordered sprites.
            action.InsertCallback(randomTime + 0.4f, () =>
            {
                coinGo.GetComponent<SpriteRenderer>().sortingOrder = 99;
            });
            action.Append(coinGo.transform.DOJump(targetPos, 1, 1, 0.5f));
            action.AppendCallback(() =>
            {
                coinScript.AddCoinAni(1);
                // Returns the coin to the pool once its landing is counted.
                Singleton<PoolManager>.Instance.RecycleObj(coinGo);
            });
        }
    }
}
