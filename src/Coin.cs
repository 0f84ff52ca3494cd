/*
 * Collectible coin. A Ball, Missile or PlayerBullet entering its trigger spawns a pickup effect,
 * credits GameManager and destroys the coin. CoinFly adds the coins to the total at once, then
 * sends pooled sprites jumping to CoinLayer's targetPos. Each sprite bumps the UI counter when it
 * lands and then returns to the pool.
 */
using DG.Tweening;
using UnityEngine;

public class Coin : ItemBase
{
    public override void DestroySelf()
    {
        base.DestroySelf();
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void Start()
    {
        base.Start();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Ball" || collision.tag == "Missile" || collision.tag == "PlayerBullet")
        {
            var Coineffect = CandyUtils.InstantiatePrefab("Effect/coin_get");
            Coineffect.transform.position = this.transform.position;
            Hit();
        }
    }

    private void Hit()
    {
        CoinFly(1);
        // Counts toward this level's collection, in addition to the overall total added in
        // CoinFly.
        Singleton<GameManager>.Instance.currentLevelCollectCoin++;
        DestroySelf();

        SampleSound2D.PlayEffect("Coin");
    }

    void CoinFly(int coinNum, bool fast = false)
    {
        var CoinLayer = CandyUtils.FindGameObject("Canvas", "CoinLayer");
        CoinLayer.SetActive(true);
        // The whole amount is added at once; the UI only catches up as each sprite's callback
        // calls AddCoinAni(1).
        Singleton<GameManager>.Instance.AddCoin(coinNum, false);
        var coinScript = CoinLayer.GetComponent<CoinLayerUI>();
        Vector3 targetPos = CandyUtils.FindGameObject(CoinLayer, "targetPos").transform.position;
        for (int i = 0; i < coinNum; i++)
        {
            var coinGo = Singleton<PoolManager>.Instance.CreatePool("Entities/Prefabs/object/coinGot");
            // Parented to the coin's parent rather than the coin, so it survives the DestroySelf
            // that follows.
            coinGo.transform.SetParent(this.gameObject.transform.parent);
            CandyUtils.ResetTransform(coinGo);
            coinGo.transform.position = this.gameObject.transform.position;
            var spriteRender = coinGo.GetComponent<SpriteRenderer>();
            // The Top sorting layer at order 999 draws the flying coin above the scene.
            spriteRender.sortingLayerName = "Top";
            spriteRender.sortingOrder = 999;
            coinGo.layer = LayerMask.NameToLayer("UI");

            var seq = DOTween.Sequence();
            float delayTime = Random.Range(0.1f, 1f);
            if (fast)
            {
                delayTime = Random.Range(0.1f, 0.2f);
            }
            seq.AppendInterval(0.1f);
            // After a 0.1 s pause, a single 0.5 s jump of height 1 carries the sprite to the
            // counter.
            seq.Append(coinGo.transform.DOJump(targetPos, 1f, 1, 0.5f));
            seq.AppendCallback(() =>
            {
                coinScript.AddCoinAni(1);
                Singleton<PoolManager>.Instance.RecycleObj(coinGo);
            });
        }
    }
}
