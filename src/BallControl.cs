/*
 * Drives the player ball. Awake collects child objects, cameras and aim-line sprites and
 * subscribes to GameManager's fail, reborn and skin-change events, and Start wires the HandlePanel
 * touch events. A touch start slows time, each drag update records the aim rotation, and the
 * release launches the ball along that aim and restores time. Each frame, Update draws or hides
 * the aim line, scales the lead line, runs BallMove to keep the speed in range, and counts down
 * invincibility. Collisions passed in from BallCollision fail the level on thorns and bullets, and
 * cannons hold the ball before firing it again. A one-off tutorial freezes time and movement on
 * one sub-level.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class BallControl : MonoBehaviour
{
    //constants
    public float maxSpeed = 30;
    /// <summary>
    /// Launch speed and the lowest speed of any moving ball. It is also the rate per second at
    /// which speed above it decays, and the reference for the squash in BallMove.
    /// </summary>
    public float normalSpeed = 10;
    public float deaccel = 10;

    //parents
    private GameObject ballGo;
    private GameObject ballSpriteGo;
    private HandlePanel sHandlePanel;

    //components
    [HideInInspector] public Rigidbody2D ballRigid;
    TrailRenderer Trail;
    Animator animator;

    //children and cusomized object
    private GameObject mLeadLineGo;
    private GameObject hitparticle;

    private SkillFollow skillFollowGo;
    private ShieldFollow shieldFollowGo;
    private ShieldObject shieldObjectGo;

    private CinemachineVirtualCamera mBombCamera;
    private CinemachineVirtualCamera mNormalCamera;

    private GameObject mAimLineGo;
    /// <summary>
    /// Parallel lists: the ring at index i is the first child of the dot at index i. The child
    /// named lastDot is kept apart in the two fields below.
    /// </summary>
    private List<SpriteRenderer> mAimLineDotList;
    private List<SpriteRenderer> mAimLineRingList;
    private SpriteRenderer mLastAimLineDotGo;
    private SpriteRenderer mLastAimLineRingGo;
    /// <summary>
    /// After Awake, this is one less than the aim line's child count, which equals the list sizes
    /// when one child is lastDot. ShowLine bounds its dot indices by it.
    /// </summary>
    private int lineDotCount;

    private GameObject hintGo;

    //variables
    public float currentSpeed = 0;
    public Vector2 currentDirection = Vector2.zero;
    /// <summary>
    /// Set on the first allowed drag update and not cleared anywhere in this class. Once it is
    /// true, each release calls SubLevelStart.
    /// </summary>
    private bool isShootingOut = false;
    private bool isInCannon = false;
    private bool isTouchThorn = false;
    private bool isDie = false;
    private bool isFinishBomb = false;
    private bool isInvincible = false;
    /// <summary>
    /// Reborn makes the ball invincible with the countdown stopped. The countdown starts only at
    /// the next release, so protection lasts until then plus maxInvincibleTime.
    /// </summary>
    private bool isStartCountInvincible = false;
    float leftInvincibleTime;
    private float maxInvincibleTime = 0.5f;

    //events
    public ED_Void RollingEvent;
    public ED_Void JumpEvent;
    public ED_Void DanceEvent;
    public ED_Void IdleEvent;
    public ED_Void_B DieEvent;

    private TimeSlowFollow timeSlowObject;

    public string SkinName;
    public string SkillType;

    void Awake()
    {
        ballGo = gameObject;
        ballRigid = ballGo.GetComponent<Rigidbody2D>();
        ballSpriteGo = CandyUtils.FindGameObject(gameObject, "ballSprite");
        Trail = CandyUtils.FindComponent<TrailRenderer>(gameObject, "Trail");
        mLeadLineGo = CandyUtils.FindGameObject(gameObject, "line2");
        animator = gameObject.GetComponent<Animator>();
        // Removed again in OnDestroy along with the skin-change handler.
        GameManager.Instance.OnLevelFail += Die;
        GameManager.Instance.OnLevelReborn += Reborn;
        skillFollowGo = GameObject.Find("SkillBallFollow").GetComponent<SkillFollow>();
        shieldFollowGo = CandyUtils.FindGameObject(skillFollowGo.gameObject, "SkillShield").GetComponent<ShieldFollow>();
        shieldObjectGo = CandyUtils.FindGameObject(gameObject, "shield").GetComponent<ShieldObject>();
        shieldObjectGo.SetFollowObject(shieldFollowGo.gameObject);
        mAimLineGo = CandyUtils.FindGameObject(gameObject, "AimLine");
        mAimLineDotList = new List<SpriteRenderer>();
        mAimLineRingList = new List<SpriteRenderer>();
        // Each AimLine child needs a SpriteRenderer and a first child with a SpriteRenderer, which
        // serves as its ring.
        lineDotCount = mAimLineGo.transform.childCount;
        for (int i = 0; i < lineDotCount; i++)
        {
            SpriteRenderer dot = mAimLineGo.transform.GetChild(i).GetComponent<SpriteRenderer>();
            SpriteRenderer ring = dot.transform.GetChild(0).GetComponent<SpriteRenderer>();
            if (dot.name == "lastDot")
            {
                mLastAimLineDotGo = dot;
                mLastAimLineRingGo = ring;
            }
            else
            {
                mAimLineDotList.Add(dot);
                mAimLineRingList.Add(ring);
            }
        }
        // Discounts the lastDot child so the count matches the two lists.
        lineDotCount--;
        GameManager.Instance.OnBallSkinChange += SetBallSkin;
        // Applied once here so the current skin shows before any change event.
        SetBallSkin();
        mBombCamera = CandyUtils.FindGameObject("Camera", "BombCamera").GetComponent<CinemachineVirtualCamera>();
        mBombCamera.gameObject.SetActive(false);
        mNormalCamera = CandyUtils.FindGameObject("Camera", "NormalCamera").GetComponent<CinemachineVirtualCamera>();
        mNormalCamera.gameObject.SetActive(true);
        hintGo = CandyUtils.FindGameObject(gameObject, "hint");
    }

    /// <summary>
    /// Looks up the template keyed "ball:" plus the current ball number, for example "ball:3", and
    /// stores its name and ballType. It then hides every child of both skin layers and activates
    /// the descendant whose name equals the template name. A SkillType of "ball" turns on the
    /// squash in BallMove.
    /// </summary>
    private void SetBallSkin()
    {
        int index = GameManager.Instance.GetCurrentBallNo();
        ItemTemplate itemTemplate = ItemTemplate.Tem("ball:" + index);
        SkinName = itemTemplate.name;
        SkillType = itemTemplate.ballType;
        //disable original people
        GameObject peopleLayer = CandyUtils.FindGameObject(gameObject, "peopleLayer");
        GameObject peopleLayer3D = CandyUtils.FindGameObject(gameObject, "ball3DLayer");
        CandyUtils.DisableAllChildren(peopleLayer);
        CandyUtils.DisableAllChildren(peopleLayer3D);
        CandyUtils.FindGameObject(gameObject, SkinName).SetActive(true);
        //enable speficial people sprite
    }

    void Start()
    {
        // Touch handlers are attached here and detached in OnDestroy.
        sHandlePanel = CandyUtils.FindGameObject("Canvas", "HandlePanel").GetComponent<HandlePanel>();
        sHandlePanel.OnMoveStart += OnMoveStart;
        sHandlePanel.OnMoveInfo += OnMoveInfo;
        sHandlePanel.OnMoveEnd += HandleMoveEnd;
        lastPosition = transform.position;
        skillFollowGo.gameObject.SetActive(true);
        skillFollowGo.SetFollowObject(gameObject);
    }

    void OnDestroy()
    {
        // Mirrors the subscriptions made in Awake and Start, but is skipped while GameManager
        // reports that the application is quitting.
        if (!GameManager.applicationIsQuitting)
        {
            if (sHandlePanel)
            {
                sHandlePanel.OnMoveStart -= OnMoveStart;
                sHandlePanel.OnMoveInfo -= OnMoveInfo;
                sHandlePanel.OnMoveEnd -= HandleMoveEnd;
            }
            GameManager.Instance.OnLevelFail -= Die;
            GameManager.Instance.OnLevelReborn -= Reborn;
            GameManager.Instance.OnBallSkinChange -= SetBallSkin;
        }
    }

    /// <summary>
    /// If touching is blocked, this only cancels the panel's touch. Otherwise it slows time by the
    /// skill manager's ratio, clears the cannon status, gives feedback and hides the hint.
    /// </summary>
    void OnMoveStart()
    {
        if (!CheckCanTouch())
        {
            CancelTouch();
            return;
        }
        skillFollowGo.Touch();

        GameManager.Instance.TimeScale(SkillManager.Instance.CurrentTimeScaleRatio);
        GameManager.Instance.SetBallCannonStatus(false);

        GameApplication.Instance.TapticImpact(MTApplication.TapticImpactType.Light);
        SampleSound2D.PlayEffect("Button1");

        if (hintGo.activeSelf)
        {
            hintGo.SetActive(false);
        }
        // Real time ignores timeScale, so the hold length that HandleMoveEnd checks against 0.25 s
        // stays correct while time is slowed or frozen.
        TouchTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// True from the first allowed drag update until release or cancel. Update shows the aim line
    /// while it is set, and HandleMoveEnd launches only when it is set.
    /// </summary>
    bool isTouch = false;

    float TouchTime = 0;

    Quaternion AimToAngle;

    /// <summary>
    /// If touching becomes blocked mid-drag, for example on entering a cannon, CancelTouch clears
    /// isTouch first. The HandleMoveEnd call that follows therefore ends the touch without
    /// launching.
    /// </summary>
    void OnMoveInfo(Quaternion quaternion, float distance)
    {
        if (!CheckCanTouch())
        {
            if (isTouch)
            {
                CancelTouch();
                HandleMoveEnd();
            }
            return;
        }
        // The first drag arms the ball at normalSpeed. Later releases reuse whatever currentSpeed
        // BallMove left.
        if (!isShootingOut)
        {
            isShootingOut = true;
            currentSpeed = normalSpeed;
        }
        isTouch = true;
        AimToAngle = quaternion;
        SkillManager.Instance.AimToAngle = AimToAngle;
    }

    void HandleMoveEnd()
    {
        if (isShootingOut)
        {
            GameManager.Instance.SubLevelStart();
        }
        // Starts any countdown armed by Reborn, so protection ends maxInvincibleTime after this
        // release.
        StartCountInvincible();
        skillFollowGo.UnTouch();

        if (timeSlowObject)
        {
            timeSlowObject.Hide();
            timeSlowObject = null;
        }
        GameManager.Instance.TimeScaleNormal();
        // Only a hold longer than 0.25 s of real time finishes the tutorial.
        if (isShowTouchLearn && isTouch && Time.realtimeSinceStartup - TouchTime > 0.25f)
        {
            EndLearn2();
        }
        // TimeScaleNormal just restored time, so while the tutorial is still unfinished, for
        // example after a short tap, time is frozen again.
        if (isShowTouchLearn && !isFinishTouchLearn)
        {
            GameManager.Instance.TimeScale(0);
        }
        lastPosition = transform.position;
        if (isTouch)
        {
            // Same conversion ShowLine uses, so the launch follows the drawn aim line.
            float angle = 90 - AimToAngle.eulerAngles.z;
            currentDirection = CandyUtils.AngleToVector2(angle);
            ballRigid.velocity = currentDirection * currentSpeed;
            ballGo.transform.eulerAngles = new Vector3(0, 0, angle - 90);
        }

        // The afterimage and speed sound play on every release, even when no launch happened.
        GameObject afterimageGo = CandyUtils.InstantiatePrefab("Effect/afterimage");
        afterimageGo.transform.position = transform.position;
        afterimageGo.transform.eulerAngles = transform.eulerAngles;

        SampleSound2D.PlayEffect("Speed");
        RollingEvent?.Invoke();
        isTouch = false;
    }

    bool CheckCanTouch()
    {
        return !isInCannon && !isTouchThorn && !isDie && !GameManager.Instance.CheckLevelStartFinish() && !GameManager.Instance.CheckLevelFinish();
    }

    /// <summary>
    /// Always tells the panel to drop its touch. Time scale, the slow-motion marker and the skill
    /// follower are reset only if a drag was active.
    /// </summary>
    public void CancelTouch()
    {
        sHandlePanel.CancelTouch();
        if (isTouch)
        {
            GameManager.Instance.TimeScaleNormal();
            isTouch = false;
            if (timeSlowObject)
            {
                timeSlowObject.Hide();
                timeSlowObject = null;
            }
            skillFollowGo.UnTouch();
        }
    }

    Vector3 lastPosition = Vector2.zero;

    Vector2 lastFrameVelocity;

    /// <summary>
    /// Reads the physics velocity back each frame. A nonzero velocity updates direction, speed and
    /// facing, and the speed rule below is then written back along that direction. When the
    /// velocity is zero, currentDir is zero, so the ball stays still whatever currentSpeed holds.
    /// </summary>
    void BallMove()
    {
        Vector2 currentDir = ballRigid.velocity.normalized;
        if (!currentDir.Equals(Vector2.zero))
        {
            currentDirection = ballRigid.velocity.normalized;
            currentSpeed = ballRigid.velocity.magnitude;
            float curangle = CandyUtils.Vector2ToAngle(ballRigid.velocity);
            ballGo.transform.eulerAngles = new Vector3(0, 0, 90 - curangle);
        }

        // Above normal speed the ball is capped at maxSpeed and slows by normalSpeed per second;
        // at 30 it takes 2 s to get down to 10. Any nonzero speed below normal is raised to
        // normal. A speed of 0 stays 0. The result is applied to the moving ball.
        if (currentSpeed > normalSpeed)
        {
            if (currentSpeed > maxSpeed)
            {
                currentSpeed = maxSpeed;
            }
            currentSpeed -= normalSpeed * Time.deltaTime;
        }
        else if (currentSpeed < normalSpeed && currentSpeed > 0)
        {
            currentSpeed = normalSpeed;
        }
        ballRigid.velocity = currentDir * currentSpeed;
        lastFrameVelocity = ballRigid.velocity;

        // For the ball skin type, the ball squashes with speed. At speed 10 the ratio is 1, giving
        // x 0.5 and y 1.1, and at 5 it gives 0.75 and 1.05. Lerp clamps the ratio at 1. The aim
        // line gets the inverse x scale so it is not squashed with its parent.
        if (SkillType == "ball")
        {
            if (!GameManager.Instance.IsPause() && !isDie)
            {
                ballGo.transform.localScale = new Vector3(1 - Mathf.Lerp(0, 0.5f, ballRigid.velocity.magnitude / normalSpeed), 1 + Mathf.Lerp(0, 0.1f, ballRigid.velocity.magnitude / normalSpeed), 1);
                mAimLineGo.transform.localScale = new Vector3(1 / ballGo.transform.localScale.x, 1, 1);
            }
            else
            {
                ballGo.transform.localScale = Vector3.one;
                mAimLineGo.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Level finish and cannon capture both hide the aim line and skip every later step, including
    /// BallMove.
    /// </summary>
    void Update()
    {
        if (GameManager.Instance.CheckLevelFinish())
        {
            HideLine();
            return;
        }
        if (isInCannon)
        {
            HideLine();
            return;
        }
        UpdateLeadLine();
        if (isTouch)
        {
            ShowLine();
        }
        else
        {
            HideLine();
        }
        // After the ball leaves the tutorial area, movement, the invincibility countdown and the
        // finish check all stop until the tutorial is finished.
        if (isExitTouchArea)
        {
            return;
        }
        BallMove();
        if (isInvincible && isStartCountInvincible)
        {
            leftInvincibleTime -= Time.deltaTime;
            if (leftInvincibleTime <= 0)
            {
                isInvincible = false;
                isStartCountInvincible = false;
            }
        }
        // Runs the end sequence once, when sub-level 3 is current, CheckLevelStartFinish is true
        // and the level is not finished. isFinishBomb stops it from repeating.
        if (!isFinishBomb && GameManager.Instance.GetCurrentSubLevel() == 3 && GameManager.Instance.CheckLevelStartFinish() && !GameManager.Instance.CheckLevelFinish())
        {
            isFinishBomb = true;
            FinishBomb();
        }
    }

    public void BallOnCollisionEnter2D(Collision2D collision)
    {
        // Any collision clears the cannon status set by CannonShot.
        GameManager.Instance.SetBallCannonStatus(false);
        if (collision.gameObject.tag == "Wall")
        {
            if (SkillManager.Instance.HaveSkill(SkillManager.SkillType.ShockWave))
            {
                ShockWaveSkill.GenerateNewWave(gameObject);
            }
            //create particles
            GameObject tempParticle = CandyUtils.InstantiatePrefab("Effect/ball_hit");
            // The particle spawns at the first contact point.
            tempParticle.transform.position = collision.contacts[0].point;
            GameApplication.Instance.TapticImpact(MTApplication.TapticImpactType.Light);
            // The integer Random.Range excludes its upper bound, so this plays HItWall1 or
            // HItWall2.
            SampleSound2D.PlayEffect("HItWall" + Random.Range(1, 3));
        }
        if (collision.gameObject.tag == "Thorn")
        {
            // Thorns are ignored while invincible.
            if (!isInvincible)
            {
                TouchThorn();
                GameApplication.Instance.TapticImpact(MTApplication.TapticImpactType.Light);
            }
        }
    }

    /// <summary>
    /// Thorn triggers act like thorn collisions. A bullet fails the level directly through
    /// GameManager unless the ball is invincible.
    /// </summary>
    public void BallOnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Thorn")
        {
            if (!isInvincible)
            {
                TouchThorn();
            }
        }
        if (collision.tag == "Bullet")
        {
            if (!isInvincible)
            {
                Debug.Log("Ball OnTriggerEnter2D Bullet");
                GameManager.Instance.LevelFail();
            }
        }
        // Starts the tutorial only in big level 1, sub-level 2, and only if it has neither been
        // shown nor finished.
        if (collision.name == "tutorial2Trigger")
        {
            if (CheckShowTouchLearn())
            {
                StartLearn2();
            }
        }
    }

    public void BallOnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "tutorial2Trigger")
        {
            // Leaving the trigger before the tutorial ends stops the ball in place.
            if (!isFinishTouchLearn && isShowTouchLearn)
            {
                Debug.Log("Ball OnTriggerExit2D tutorial2Trigger");
                isExitTouchArea = true;
                ballRigid.velocity = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// A live drag is released first through HandleMoveEnd, and the launch velocity it sets is then
    /// overwritten with zero. The later CancelTouch only drops the panel touch, because isTouch is
    /// already false.
    /// </summary>
    public void TouchCannon(Cannon cannon)
    {
        if (isInCannon)//in buffering that can't launch anymore
        {
            return;
        }
        if (isTouch)
        {
            HandleMoveEnd();
        }
        CancelTouch();
        currentSpeed = 0;
        // Blocks touching and makes Update skip BallMove until CannonShot clears it.
        isInCannon = true;
        ballRigid.MovePosition(cannon.gameObject.transform.position);
        float rot = cannon.gameObject.transform.eulerAngles.z - 270;
        // The exit direction comes from the cannon's z rotation minus 270. For example, z 270
        // gives rot 0 and direction (1, 0), and z 0 gives rot -270 and direction (0, 1).
        cannonDirection = new Vector2(Mathf.Cos(Mathf.Deg2Rad * rot), Mathf.Sin(Mathf.Deg2Rad * rot));
        ballRigid.velocity = Vector3.zero;
        ballGo.transform.eulerAngles = new Vector3(0, 0, -270 + rot);
        // Invoke runs on scaled time, so the 0.5 s wait stretches if time is slowed.
        Invoke("CannonShot", 0.5f);
        GameManager.Instance.TimeScaleNormal();
    }

    Vector2 cannonDirection;
    /// <summary>
    /// Sets currentSpeed to 30 but the velocity to 1.5 times that, 45. The next BallMove reads 45
    /// back, cuts it to maxSpeed (30 by default) and decays it toward normalSpeed.
    /// </summary>
    public void CannonShot()
    {
        currentSpeed = 30;
        ballRigid.velocity = cannonDirection * currentSpeed * 1.5f;
        currentDirection = cannonDirection;
        GameManager.Instance.TimeScaleNormal();
        GameManager.Instance.SetBallCannonStatus(true);
        GameApplication.Instance.TapticImpact(MTApplication.TapticImpactType.Medium);
        SampleSound2D.PlayEffect("Cannon");
        // Clearing this lets touches and BallMove resume.
        isInCannon = false;
    }

    void TouchThorn()
    {
        Debug.Log("TouchThorn");
        // Blocks touching until Reborn clears it.
        isTouchThorn = true;
        GameManager.Instance.LevelFail();
    }

    /// <summary>
    /// The old trail is detached into the parent at the entry point and left to autodestruct. A
    /// copy parented to the ball becomes Trail, and after 0.02 s ClearTrail empties whatever the
    /// copy has recorded.
    /// </summary>
    public void Transport(Transform fromTrans, Transform toTrans)
    {
        TrailRenderer newTrail = Instantiate(Trail.gameObject, transform).GetComponent<TrailRenderer>();
        newTrail.name = "Trail";
        Trail.transform.position = fromTrans.position;
        Trail.transform.SetParent(transform.parent);
        Trail.autodestruct = true;
        Trail = newTrail;
        ballRigid.position = toTrans.position;
        Invoke("ClearTrail", 0.02f);
        SampleSound2D.PlayEffect("Trans");
    }

    void ClearTrail()
    {
        Trail.Clear();
    }

    void UpdateLeadLine()
    {
        // Remaining time over total time sets the line's height, so 15 of 60 gives a y scale of
        // 0.25.
        float leadLineScale = GameManager.Instance.mCurrentLeftTime / GameManager.Instance.mBigLevelTotalTime;
        mLeadLineGo.transform.localScale = new Vector3(1, leadLineScale, 1);
    }

    /// <summary>
    /// Handler for OnLevelFail, ignored once CheckLevelStartFinish is true. DieEvent(true) here
    /// pairs with DieEvent(false) in Reborn.
    /// </summary>
    private void Die()
    {
        if (GameManager.Instance.CheckLevelStartFinish())
        {
            return;
        }
        isDie = true;
        DieEvent?.Invoke(true);
        Debug.Log("Ball die");
        ballRigid.velocity = Vector2.zero;
        // Taking the body out of simulation stops further collisions and triggers until Reborn
        // turns it back on.
        ballRigid.simulated = false;
        animator.Play("ball@Die");
        skillFollowGo.gameObject.SetActive(false);
        CancelTouch();
        mBombCamera.gameObject.SetActive(true);
        mBombCamera.Follow = gameObject.transform;
        mNormalCamera.gameObject.SetActive(false);
    }

    private void Reborn()
    {
        isDie = false;
        isTouchThorn = false;
        Debug.Log("Ball reborn");
        ballRigid.simulated = true;
        ballRigid.velocity = Vector3.zero;
        animator.Play("ball@Reborn");
        DieEvent?.Invoke(false);
        skillFollowGo.gameObject.SetActive(true);
        // Grants invincibility whose countdown starts at the next release.
        Invincible();
        mBombCamera.gameObject.SetActive(false);
        mNormalCamera.gameObject.SetActive(true);
        // The hint stays visible until the next allowed touch start hides it.
        hintGo.SetActive(true);
    }

    void FinishBomb()
    {
        ballRigid.velocity = Vector2.zero;
        ballRigid.simulated = false;
        // Every call stops the ball and hides the skill follower. The success animation, bomb
        // camera and dance event run only when the last hit box tag is "Ball".
        if (GameManager.Instance.mLastHitBoxTag == "Ball")
        {
            animator.Play("ball@Success");
            mBombCamera.gameObject.SetActive(true);
            mNormalCamera.gameObject.SetActive(false);
            DanceEvent?.Invoke();
        }
        ballGo.transform.localScale = Vector3.one;
        skillFollowGo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Arms maxInvincibleTime with the countdown held. StartCountInvincible, called at release,
    /// lets Update run it down.
    /// </summary>
    void Invincible()
    {
        isInvincible = true;
        isStartCountInvincible = false;
        leftInvincibleTime = maxInvincibleTime;
    }

    void StartCountInvincible()
    {
        if (isInvincible)
        {
            isStartCountInvincible = true;
        }
    }

    void UpdateSkill()
    {

    }

    /// <summary>
    /// Builds the aim path from the ball's position and then lays pooled dots along it. The drawn
    /// length is clamped to maxLength, and the end is marked with the lastDot sprite.
    /// </summary>
    private void ShowLine()
    {
        mAimLineGo.SetActive(true);
        List<Vector3> hitPoints = new List<Vector3>();
        hitPoints.Add(gameObject.transform.position);
        int reflectTime = SkillManager.Instance.aimReflectTime;
        float maxLength = SkillManager.Instance.aimLineMaxLength;
        float hasUseSkillReflectTime = SkillManager.Instance.aimReflectTime;
        bool isAddSkill = false;

        Vector3 worldPosition = gameObject.transform.position;
        float angle = 90 - AimToAngle.eulerAngles.z;
        Vector2 realDirection = new Vector2(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle));
        // One bit per named layer, so the casts see only walls, targets and bullet cannons.
        int layerMask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Target") | 1 << LayerMask.NameToLayer("BulletCannon");
        for (int i = 0; i < reflectTime; i++)
        {
            // The cast starts 0.3 units ahead along the direction and reaches at most 40 units. If
            // no hit carries a matching tag, no point is added and the next pass repeats the same
            // cast.
            RaycastHit2D[] raycastHit2Ds = Physics2D.CircleCastAll(worldPosition + new Vector3(realDirection.x, realDirection.y, 0) * 0.3f, 0.3f, realDirection, 40, layerMask);
            foreach (RaycastHit2D hit in raycastHit2Ds)
            {
                if (hit.collider.tag == "Wall" || hit.collider.tag == "Target" || hit.collider.tag == "BulletCannon")
                {
                    // centroid is the circle's center at contact, so the path follows the ball's
                    // center rather than the surface. The next cast starts there in the reflected
                    // direction.
                    Vector2 point = hit.centroid;
                    hitPoints.Add(point);
                    worldPosition = point;
                    realDirection = Vector2.Reflect(realDirection, hit.normal);
                    break;
                }
            }
        }
        int currentLineDotIndex = 0;
        Color blueColor = new Color32(75, 240, 255, 255);
        Color purpleColor = new Color32(87, 10, 102, 255);
        Color darkBlueColor = new Color32(13, 123, 226, 255);
        SpriteRenderer lastRenderer = null;
        // Hides each active dot and resets it to white with a purple ring.
        for (int i = 0; i < lineDotCount; i++)
        {
            lastRenderer = mAimLineDotList[i];
            if (lastRenderer.gameObject.activeSelf)
            {
                lastRenderer.gameObject.SetActive(false);
                lastRenderer.color = Color.white;
                mAimLineRingList[i].color = purpleColor;
            }
        }
        bool isClampLineDot = false;
        // Running length of line drawn so far, compared against maxLength.
        float preAddLength = 0;
        for (int i = 0; i < hitPoints.Count; i++)
        {
            if (currentLineDotIndex >= lineDotCount)
            {
                break;
            }
            if (i < hitPoints.Count)
            {
                if (i > 0)
                {
                    // From the segment ending at the third hit point onward, dots use the skill
                    // colours.
                    if (i > 2)
                    {
                        isAddSkill = true;
                    }
                    Vector3 curPos = hitPoints[i];
                    Vector3 prePos = hitPoints[i - 1];
                    float curDis = (curPos - prePos).magnitude;
                    // A segment that would pass maxLength is cut short. For example, with
                    // maxLength 10, 7 already drawn and a 6-long segment, the end is lerped to
                    // 3/6, leaving 3 units.
                    if (curDis > maxLength - preAddLength)
                    {
                        curPos = Vector3.Lerp(prePos, curPos, 1.0f * (maxLength - preAddLength) / curDis);
                        curDis = maxLength - preAddLength;
                        isClampLineDot = true;
                    }
                    // Dots are spaced about 0.5 apart: a 3-unit segment gets 6 dots 0.5 apart, and
                    // 1.2 units gets 2 dots 0.6 apart. The segment's start is included and its end
                    // is not.
                    int cnt = (int)(curDis / 0.5f);
                    float realDis = curDis / cnt;
                    for (int j = 0; j < cnt; j++)
                    {
                        preAddLength += realDis;
                        // Dots beyond AimlineSkill.defaultAimLineMaxLength, with a 0.01 tolerance,
                        // are drawn in skill colours.
                        if (preAddLength > AimlineSkill.defaultAimLineMaxLength + 0.01f)
                        {
                            isAddSkill = true;
                        }
                        Vector3 lerpPos = Vector3.Lerp(prePos, curPos, 1.0f * j / cnt);
                        lastRenderer = mAimLineDotList[currentLineDotIndex];
                        if (isAddSkill)
                        {
                            lastRenderer.color = blueColor;
                            mAimLineRingList[currentLineDotIndex].color = darkBlueColor;
                        }
                        currentLineDotIndex++;
                        lastRenderer.gameObject.SetActive(true);
                        lastRenderer.transform.position = lerpPos;

                    }
                    // After a cut, the last placed dot is swapped for lastDot and drawing stops.
                    if (isClampLineDot)
                    {
                        mLastAimLineDotGo.transform.position = lastRenderer.transform.position;
                        mLastAimLineDotGo.gameObject.SetActive(true);
                        lastRenderer.gameObject.SetActive(false);
                        if (isAddSkill)
                        {
                            mLastAimLineDotGo.color = blueColor;
                            mLastAimLineRingGo.color = darkBlueColor;
                        }
                        // Dot 1 holds the ball's own position from the first pass. Dots 0 and 1
                        // are hidden at both exits.
                        mAimLineDotList[0].gameObject.SetActive(false);
                        mAimLineDotList[1].gameObject.SetActive(false);
                        return;
                    }
                }
                // Advances the index and places a dot exactly on the hit point.
                currentLineDotIndex++;
                lastRenderer = mAimLineDotList[currentLineDotIndex];
                lastRenderer.transform.position = hitPoints[i];
                lastRenderer.gameObject.SetActive(true);
                if (isAddSkill)
                {
                    lastRenderer.color = blueColor;
                    mAimLineRingList[currentLineDotIndex].color = darkBlueColor;
                }
            }

        }
        // Without a cut, the final placed dot is swapped for lastDot the same way.
        mLastAimLineDotGo.transform.position = lastRenderer.transform.position;
        mLastAimLineDotGo.gameObject.SetActive(true);
        lastRenderer.gameObject.SetActive(false);
        if (isAddSkill)
        {
            mLastAimLineDotGo.color = blueColor;
            mLastAimLineRingGo.color = darkBlueColor;
        }
        mAimLineDotList[0].gameObject.SetActive(false);
        mAimLineDotList[1].gameObject.SetActive(false);
    }

    private void HideLine()
    {
        // lastDot is hidden only through its parent, not individually.
        mAimLineGo.SetActive(false);
        foreach(SpriteRenderer child in mAimLineDotList)
        {
            child.gameObject.SetActive(false);
        }
    }

    private void StartBomb()
    {
        mBombCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile = Resources.Load<NoiseSettings>("Camera/CameraNoise");
        mBombCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().enabled = true;
        GameApplication.Instance.TapticImpact(MTApplication.TapticImpactType.Heavy);
        SampleSound2D.PlayEffect("Fail");
    }

    private void EndBomb()
    {
        mBombCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile = null;
        mBombCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().enabled = false;
    }

    bool CheckShowTouchLearn()
    {
        // isFinishTouchLearn is never reset in this class, so the tutorial starts at most once per
        // BallControl.
        if (GameManager.Instance.GetCurrentShowBigLevel() == 1 && GameManager.Instance.GetCurrentSubLevel() == 2 && !isShowTouchLearn && !isFinishTouchLearn)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tutorial state: isShowTouchLearn while it is on screen, isFinishTouchLearn once completed,
    /// and isExitTouchArea after the ball left the trigger mid-tutorial.
    /// </summary>
    bool isShowTouchLearn = false;
    bool isFinishTouchLearn = false;
    bool isExitTouchArea = false;
    Tutorial mTutorial2;
    /// <summary>
    /// Shows the tutorial under Canvas and freezes time. A touch start resumes slowed time through
    /// OnMoveStart, and a release after a hold of more than 0.25 s ends the tutorial through
    /// EndLearn2.
    /// </summary>
    void StartLearn2()
    {
        isShowTouchLearn = true;
        GameObject tutorialGo = CandyUtils.InstantiatePrefab("UI/Prefabs/tutorial2", GameObject.Find("Canvas"));
        mTutorial2 = tutorialGo.GetComponent<Tutorial>();
        GameManager.Instance.TimeScale(0);
    }
    Animator learn2Animator;
    void EndLearn2()
    {
        isFinishTouchLearn = true;
        isShowTouchLearn = false;
        // Clearing this flag lets BallMove and the other per-frame steps in Update run again.
        isExitTouchArea = false;
        mTutorial2.HideAndDestroy();
    }
}
