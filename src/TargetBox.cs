/*
 * A treasure-box target that the bomb virtual camera follows. It drops coins on each non-final hit
 * and bursts into coins when opened. CoinFly credits the coins to GameManager at once, then
 * animates pooled coin sprites from the box to the UI coin counter. SlowDown and EndShowCoinAni
 * bracket a slow-motion stretch that fires heavy haptic pulses.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;

public class TargetBox : Target
{
    protected override void Awake() {
        base.Awake();
        //---------设置虚拟相机跟随
        var bombCamera = CandyUtils.FindGameObject("Camera", "BombCamera").GetComponent<CinemachineVirtualCamera>();
        bombCamera.Follow = gameObject.transform;
    }

    protected override void HitAni() {
        base.HitAni();
        mAnimator.Play("box@Hit", 0, 0);
        // lifeNum is already decremented here. A box starting at 3 drops 2 coins on the first hit
        // and 5 on the second; the third hit opens it.
        if (lifeNum == 2) CoinFly(2, true);
        else if (lifeNum == 1) CoinFly(5, true);
        SampleSound2D.PlayEffect("HitBox");
    }

    private void BoxShake() {
        GameApplication.Instance.TapticImpact(MTApplication.TapticImpactType.Heavy);
    }

    protected override void OpenAni() {
        base.OpenAni();
        mAnimator.Play("box@Open");
        if (GameManager.Instance.CheckLevelStartFinish()) {
            GameManager.Instance.PauseGame();
        }

        SampleSound2D.PlayEffect("Success");
    }

    void StartShowCoinAni() {
        CoinFly(50);
    }

    void SlowDown() {
        // Invoke delays run on scaled time. Once the scale drops to 0.1 below, the 0.01 s and 0.02
        // s pulses land about 0.1 s and 0.2 s later in real time.
        Invoke("BoxShake", 0);
        Invoke("BoxShake", 0.01f);
        Invoke("BoxShake", 0.02f);
        GameManager.Instance.TimeScale(0.1f);
    }

    void EndShowCoinAni() {
        GameManager.Instance.TimeScaleNormal();
        // Cancels any pulse still pending if the slowdown ends before all three have fired.
        CancelInvoke("BoxShake");
    }

    void CoinFly(int coinNum, bool fast = false) {
        AddCoinHit.ShowAddCoin(gameObject, coinNum);
        var coinLayerGo = CandyUtils.FindGameObject("Canvas", "CoinLayer");
        coinLayerGo.SetActive(true);

        // Coins are credited up front; the flight below only animates them.
        GameManager.Instance.AddCoin(coinNum, false);

        var coinScript = coinLayerGo.GetComponent<CoinLayerUI>();
        var targetPosGo = CandyUtils.FindGameObject(coinLayerGo, "targetPos");
        var targetPos = targetPosGo.transform.position;
        for (int i = 0; i < coinNum; i++) {
            var coinGo = PoolManager.Instance.CreatePool("Entities/Prefabs/object/coinGot");
            coinGo.transform.SetParent(gameObject.transform);
            CandyUtils.ResetTransform(coinGo);

            var coinSp = coinGo.GetComponent<SpriteRenderer>();
            coinSp.sortingLayerName = "Item";
            coinSp.sortingOrder = 7;


            var seq = DOTween.Sequence();
            // Each coin gets its own delay of 0.1–1 s, or 0.1–0.2 s when fast, so the coins leave
            // in a scattered stream.
            var ranDelay = Random.Range(0.1f, 1f);
            if (fast)
                ranDelay = Random.Range(0.1f, 0.2f);
            seq.AppendInterval(ranDelay); //随机间隔

            Vector3 firstFlyPos =
                new Vector3(coinGo.transform.position.x + Random.Range(-5f, 5f),
                    coinGo.transform.position.y - Random.Range(-1f, 1f), 0);
            if (fast)
                firstFlyPos =
                    new Vector3(coinGo.transform.position.x + Random.Range(-2f, 2f),
                        coinGo.transform.position.y - Random.Range(-1f, 1f), 0);

            //第一段动画
            seq.Append(coinGo.transform.DOJump(firstFlyPos, 3, 1, 0.5f));
            //延迟到第二段动画-更改sortingLayer
            seq.InsertCallback(ranDelay + 0.4f, () => {
                // Fires at delay + 0.4 s, 0.1 s before the first jump ends. It moves the coin to
                // the Top sorting layer and the UI layer so it draws above the interface on its
                // way to the counter.
                coinSp.sortingLayerName = "Top";
                coinGo.layer = LayerMask.NameToLayer("UI");
                coinSp.sortingOrder = 999;
            });
            //接下来立刻执行第二段动画-飞向目标点
            seq.AppendCallback(() => { coinGo.transform.DOJump(targetPosGo.transform.position, 1, 1, 0.5f); });
            // The second jump is a separate tween started inside a callback. This 0.5 s wait
            // matches its length before the coin is counted and returned to the pool.
            seq.AppendInterval(0.5f);
            seq.AppendCallback(() => {
                coinScript.AddCoinAni(1); //-金币上升动画
                PoolManager.Instance.RecycleObj(coinGo);
            });
        }
    }
}
