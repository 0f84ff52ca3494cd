/*
 * Enemy turret that runs two independent DOTween cycles. One steps through towerPropertyList,
 * turning the CannonTower child and then pausing. The other steps through firePropertyList, firing
 * fans of bullets from BulletPoint for a while and then resting. Each cycle starts its next step
 * from OnComplete and wraps to index 0 at the end of its list. Tween ids carry a per-object hash
 * suffix, so DestroySelf and OnDestroy kill only this cannon's tweens. Ball, Shield or
 * PlayerBullet contact, or a Missile collision, sends it into its die animation.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BulletCannon : ItemBase
{
    /// <summary>
    /// Speed in units per second, applied to each new bullet's Rigidbody2D velocity.
    /// </summary>
    public float bulletSpeed = 5f;

    private GameObject CannonTowerGo;
    private GameObject GunBarrelGo;
    private GameObject BulletPointGo;

    /// <summary>
    /// Starts at -1 so the first GetCurrentTowerProperty call moves it to index 0; the fire index
    /// below works the same way.
    /// </summary>
    private int currentTowerPropertyNo = -1;
    public List<TowerProperty> towerPropertyList;

    private int currentFirePropertyNo = -1;
    public List<FireProperty> firePropertyList;

    private TowerProperty currentTowerProperty;
    private FireProperty currentFireProperty;

    /// <summary>
    /// Per-instance suffix for tween ids, set in Awake from the GameObject's hash code, so several
    /// cannons don't kill each other's tweens.
    /// </summary>
    private string hash = "";
    private Animator mAnimator;
    private BoxCollider2D collider2d;

    protected override void Awake()
    {
        base.Awake();
        
        CannonTowerGo = CandyUtils.FindGameObject(this.gameObject, "CannonTower");
        GunBarrelGo = CandyUtils.FindGameObject(this.gameObject, "GunBarrel");
        BulletPointGo = CandyUtils.FindGameObject(this.gameObject, "BulletPoint");
        mAnimator = this.gameObject.GetComponent<Animator>();
        collider2d = this.gameObject.GetComponent<BoxCollider2D>();
        hash = this.gameObject.GetHashCode().ToString();
    }

    protected override void Start()
    {
        base.Start();

        // Both lists need at least one entry: with Count 0 the lookup at index 0 throws.
        GetCurrentTowerProperty();
        GetCurrentFireProperty();
    }

    private void GetCurrentTowerProperty()
    {
        //获取当前塔状态
        currentTowerPropertyNo++;
        // Wraps to the first entry, so with 3 entries the order is 0, 1, 2, 0, and so on.
        if (currentTowerPropertyNo >= towerPropertyList.Count)
        {
            currentTowerPropertyNo = 0;
        }
        currentTowerProperty = towerPropertyList[currentTowerPropertyNo];

        //转动
        var seq = DOTween.Sequence();
        // LocalAxisAdd adds TowerRotateAngle to the current z rotation, so turns accumulate from
        // step to step instead of aiming at a fixed angle.
        seq.Append(CannonTowerGo.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, currentTowerProperty.TowerRotateAngle)
            , currentTowerProperty.TowerRotateTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
        seq.AppendInterval(currentTowerProperty.TowerWaitTime);
        // Calling itself from OnComplete keeps the rotation going until the id-based kill stops
        // it.
        seq.OnComplete(() => { GetCurrentTowerProperty(); });
        seq.SetId("GetCurrentTowerProperty" + hash);
        seq.SetEase(Ease.Linear);
    }

    private void GetCurrentFireProperty()
    {
        //获取当前发射信息
        currentFirePropertyNo++;
        if (currentFirePropertyNo >= firePropertyList.Count)
        {
            currentFirePropertyNo = 0;
        }
        currentFireProperty = firePropertyList[currentFirePropertyNo];

        //发射
        var FullAngle = currentFireProperty.FireBulletAngle;
        // Copied into locals so the callbacks below keep this step's values.
        int BulletNum = currentFireProperty.FireBulletNum;
        var seq = DOTween.Sequence();
        seq.AppendCallback(() => { mAnimator.Play("CannonTower@Shoot", 0, 0); });
        // Short pause between restarting the shoot animation and spawning the bullets.
        seq.AppendInterval(0.0833f);
        seq.AppendCallback(() =>
        {
            float tempOffsetAngle = 0;
            if (BulletNum == 1)
            {
                tempOffsetAngle = 0f;
                FireBullet(tempOffsetAngle);
            }
            else if (BulletNum == 2)
            {
                // Two bullets go to ±FullAngle/2: with 40° they fire at -20 and 20.
                tempOffsetAngle = 1f * FullAngle / 2;
                FireBullet(-tempOffsetAngle);
                FireBullet(tempOffsetAngle);
            }
            else
            {
                // Spreads BulletNum bullets evenly across FullAngle, centred on 0. For 3 bullets
                // over 60° the step is 30, giving -30, 0 and 30. With BulletNum 0 or less, the
                // loop never runs and nothing is fired.
                tempOffsetAngle = 1f * FullAngle / (BulletNum - 1);
                for (int i = 0; i < BulletNum; i++)
                {
                    float OffsetAngle = tempOffsetAngle * i - FullAngle / 2;
                    FireBullet(OffsetAngle);
                }
            }
        });
        seq.AppendInterval(currentFireProperty.FireIntervelTime);
        // Loops without end; seq2 bounds it by killing the FireBullet id after FireLastTime.
        seq.SetLoops(-1);
        seq.SetId("FireBullet" + hash);

        var seq2 = DOTween.Sequence();
        // Fires for FireLastTime, stops firing, rests for FireWaitTime, then moves on to the next
        // fire property.
        seq2.AppendInterval(currentFireProperty.FireLastTime);
        seq2.AppendCallback(() => { DOTween.Kill("FireBullet" + hash); });
        seq2.AppendInterval(currentFireProperty.FireWaitTime);
        seq2.OnComplete(() => { GetCurrentFireProperty(); });
        seq2.SetId("FireSeq" + hash);
    }

    private void FireBullet(float offsetAngle)
    {
        if (BulletPointGo)
        {
            var newBullet = CandyUtils.InstantiatePrefab("Entities/Prefabs/object/Bomb_bullet", BulletPointGo);
            // Reparented to the cannon's parent, so the bullet no longer turns with the tower.
            newBullet.transform.SetParent(this.gameObject.transform.parent);
            newBullet.transform.localScale = Vector3.one;
            // The spawned rotation minus 90 gives the heading, and offsetAngle is subtracted from
            // it. For example, z 180 with offset 30 gives 60°, so the direction is (0.5, 0.87).
            float angle = newBullet.transform.eulerAngles.z - 90 - offsetAngle;
            var direction = new Vector2(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
            newBullet.GetComponent<Rigidbody2D>().velocity = direction * bulletSpeed;
        }
    }

    //自己消失
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Ball")
        {
            // A ball hit slows time to 0.2 and restores it after 0.5 s. SetUpdate(true) counts
            // that delay in unscaled time, so the slowed scale doesn't stretch it.
            Singleton<GameManager>.Instance.TimeScale(0.2f);
            var seq = DOTween.Sequence();
            seq.AppendInterval(0.5f);
            seq.AppendCallback(() => { Singleton<GameManager>.Instance.TimeScaleNormal(); });
            seq.SetUpdate(true);

            DestroySelf();
        }
        else if (collision.tag == "Shield")
        {
            DestroySelf();
        }
        else if (collision.tag == "PlayerBullet")
        {
            DestroySelf();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ball")
        {
            DestroySelf();
        }
        else if (collision.gameObject.tag == "Shield")
        {
            DestroySelf();
        }
        else if (collision.gameObject.tag == "PlayerBullet")
        {
            DestroySelf();
        }
        else if (collision.gameObject.tag == "Missile")
        {
            DestroySelf();
        }
    }

    /// <summary>
    /// The base is not called, so the GameObject stays. This stops all three tween cycles, plays
    /// the die animation and fires the hit effect, haptic and sound.
    /// </summary>
    public override void DestroySelf()
    {
        if (this != null)
        {
            DOTween.Kill("FireSeq" + hash);
            DOTween.Kill("FireBullet" + hash);
            DOTween.Kill("GetCurrentTowerProperty" + hash);
        }

        this.transform.GetComponent<Animator>().Play("CannonTower@Die");

        var go = CandyUtils.InstantiatePrefab("Effect/ball_hittarget");
        go.transform.position = this.transform.position;
        GameApplication.Instance.TapticImpact(MTApplication.TapticImpactType.Medium);
        SampleSound2D.PlayEffect("HitCannon");
    }

    protected override void OnDestroy()
    {
        // Kills again in case the object is destroyed without DestroySelf having run.
        DOTween.Kill("FireSeq" + hash);
        DOTween.Kill("FireBullet" + hash);
        DOTween.Kill("GetCurrentTowerProperty" + hash);
        base.OnDestroy();
    }

    protected override void OnBallCannonStart()
    {
        base.OnBallCannonStart();
        // During the ball-cannon phase the collider is a trigger, so contacts reach
        // OnTriggerEnter2D instead of OnCollisionEnter2D.
        collider2d.isTrigger = true;
    }

    protected override void OnBallCannonEnd()
    {
        base.OnBallCannonEnd();
        collider2d.isTrigger = false;
    }
}
