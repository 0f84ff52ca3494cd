/*
 * A hittable target with a life count. Each hit from a ball, missile or player bullet lowers the
 * count: while lives remain it plays a hit animation, and when they run out it plays the open
 * animation. Subclasses supply the visuals through HitAni, OpenAni and OpenAniFinish, and
 * OpenAniFinish reports the final destruction to GameManager.
 */
using DG.Tweening;
using UnityEngine;

public class Target : ItemBase
{
    protected Animator mAnimator;
    private BoxCollider2D collider2d;

    protected override void Awake() {
        base.Awake();
        mAnimator = gameObject.GetComponent<Animator>();
        collider2d = gameObject.GetComponent<BoxCollider2D>();
    }

    protected override void Start() {
        base.Start();
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Ball" || collision.gameObject.tag == "Missile" ||
            collision.gameObject.tag == "PlayerBullet") {
            // Physical collisions place the hit effect at the first contact point; the trigger
            // path below uses the target's own position.
            CandyUtils.InstantiatePrefab("Effect/ball_hittarget").gameObject.transform.position =
                collision.contacts[0].point;
            GameApplication.Instance.TapticImpact();
            Hit(collision.gameObject.tag);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.tag == "Ball" || collision.tag == "Missile" || collision.tag == "PlayerBullet") {
            if (collision.tag == "Ball") {
                // A ball arriving as a trigger slows the game to 0.2 for half a second.
                // SetUpdate(true) runs this timer on unscaled time, so the slowdown does not
                // stretch it.
                GameManager.Instance.TimeScale(0.2f);
                var seq = DOTween.Sequence();
                seq.AppendInterval(0.5f);
                seq.AppendCallback(() => { GameManager.Instance.TimeScaleNormal(); });
                seq.SetUpdate(true);
            }

            CandyUtils.InstantiatePrefab("Effect/ball_hittarget").gameObject.transform.position =
                gameObject.transform.position;
            GameApplication.Instance.TapticImpact();
            Hit(collision.tag);
        }
    }

    public int lifeNum = 1;

    public void Hit(string hitTag = "Ball") {
        // With lifeNum 3, the first two hits leave 2 and then 1 and play HitAni; the third leaves
        // 0 and opens the target. Any later hit returns here.
        if (lifeNum == 0) return;
        if (lifeNum > 0) lifeNum--;

        GameManager.Instance.mLastHitBoxTag = hitTag;
        if (lifeNum > 0) {
            HitAni();
        }
        else {
            // Turning off the collider stops further contacts while the open animation plays.
            gameObject.GetComponent<Collider2D>().enabled = false;

            GameManager.Instance.DestroyTargetNoAni();
            OpenAni();
            if (GameManager.Instance.CheckLevelStartFinish()) {
                PanelManager.Create<SuccessText>("UI/Prefabs/SuccessText", GameObject.Find("Canvas"), null,
                    PanelManager.CloseType.None, 0.9f, Ease.InOutSine, null);
                CandyUtils.InstantiatePrefab("UI/Prefabs/SuccessParticlePanel", GameObject.Find("Canvas"));
            }
        }
    }

    protected virtual void HitAni() { }
    protected virtual void OpenAni() { }

    /// <summary>
    /// Makes DestroyTarget run at most once per target, however many times OpenAniFinish is called.
    /// </summary>
    private bool isDestroy = false; // 防止多个子弹穿透

    protected virtual void OpenAniFinish() {
        if (lifeNum == 0 && !isDestroy) {
            isDestroy = true;
            GameManager.Instance.DestroyTarget();
        }
    }

    //-------------弹射器模式-------------
    protected override void OnBallCannonStart() {
        base.OnBallCannonStart();
        collider2d.isTrigger = true;
    }

    protected override void OnBallCannonEnd() {
        base.OnBallCannonEnd();
        collider2d.isTrigger = false;
    }
}
