/*
 * A breakable box hit by a ball, missile or player bullet. On a hit it draws the next skill from
 * SkillManager, shows that skill's icon, plays its open animation and grants one charge of the
 * skill. Hits arrive through the collision handler or the trigger handler, depending on whether
 * catapult mode has made the collider a trigger. Both handlers spawn the same hit effect and
 * haptic pulse before calling Hit.
 */
using UnityEngine;

public class SkillBox : ItemBase
{
    /// <summary>
    /// It is public, but Hit overwrites it with the drawn skill before it is used.
    /// </summary>
    public SkillManager.SkillType skillType;
    private Animator mAnimator;
    private BoxCollider2D boxCollider2d;

    protected override void Awake() {
        base.Awake();
        mAnimator = gameObject.GetComponent<Animator>();
        boxCollider2d = GetComponent<BoxCollider2D>();
    }

    protected override void Start() {
        base.Start();
    }

    private void SetSkillType(SkillManager.SkillType skType) {
        // Looks up the child named "skill" on every call; its sprite is the icon swapped below.
        var showsSprite = CandyUtils.FindGameObject(gameObject,"skill").GetComponent<SpriteRenderer>();
        skillType = skType;
        switch (skillType) {
            // None changes nothing, so the child keeps whatever sprite it already had.
            case SkillManager.SkillType.None:
                break;
            case SkillManager.SkillType.ShockWave:
                showsSprite.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_shock");
                break;
            case SkillManager.SkillType.TimeSlow:
                showsSprite.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_time");
                break;
            case SkillManager.SkillType.Missile:
                showsSprite.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_missile");
                break;
            case SkillManager.SkillType.Shield:
                showsSprite.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_shield");
                break;
            case SkillManager.SkillType.Flower:
                showsSprite.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_flower");
                break;
            case SkillManager.SkillType.Bullet:
                showsSprite.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_bullet");
                break;
            case SkillManager.SkillType.Aimline:
                showsSprite.sprite = Resources.Load<Sprite>("UI/Textures/Tool/icon/icon_aimline");
                break;
        }
    }


    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Ball" || collision.gameObject.tag == "Missile" ||
            collision.gameObject.tag == "PlayerBullet") {
            CandyUtils.InstantiatePrefab("Effect/ball_hittarget").gameObject.transform.position =
                gameObject.transform.position;
            GameApplication.Instance.TapticImpact();
            Hit();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.tag == "Ball" || collision.tag == "Missile" || collision.tag == "PlayerBullet") {
            CandyUtils.InstantiatePrefab("Effect/ball_hittarget").gameObject.transform.position =
                gameObject.transform.position;
            GameApplication.Instance.TapticImpact();
            Hit();
        }
    }

    private void Hit() {
        skillType = SkillManager.Instance.NextSkillBox();
        SetSkillType(skillType);
        //-------播放动画效果
        boxCollider2d.enabled = false;
        mAnimator.Play("SkillBox@Open");
        // Uses the skillType just drawn, so the icon shown and the skill granted match.
        AddSkill();
        SampleSound2D.PlayEffect("HitSkillBox");
    }

    private void AddSkill() {
        SkillManager.Instance.AddSkill(skillType, 1);
    }

    //-------------弹射器模式-------------
    protected override void OnBallCannonStart() {
        base.OnBallCannonStart();
        // As a trigger, the box no longer stops the catapulted ball physically; contacts arrive in
        // OnTriggerEnter2D instead.
        boxCollider2d.isTrigger = true;
    }

    protected override void OnBallCannonEnd() {
        base.OnBallCannonEnd();
        boxCollider2d.isTrigger = false;
    }
}
